/*
 * Copies the description of exactly one conversion property into the article's memo field,
 * replacing any previous memo text.
 */
using System.IO;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerArtikelbeschreibung : UmsetzerBasis<Artikel>
    {
        #region interne Variablen

        protected Artikel _Artikel;
        #endregion

        #region Methoden

        public override void In(Artikel artikel)
        {
            _PrueferEigenschaften();
            _UebernehmeArtikel(artikel);
            _SetzeAttribute();
        }

        #endregion

        #region Hilfsmethoden

        private void _PrueferEigenschaften()
        {
            // A null first entry and more than one entry both raise InvalidDataException; with no
            // entry at all, the list indexer throws before either message.
            if (_Eigenschaften[0] == null) throw new InvalidDataException("Keine Eigenschaft gefunden.");
            if (_Eigenschaften.Count > 1) throw new InvalidDataException("Es wird nur eine Eigenschaft erwartet.");
        }

        private void _UebernehmeArtikel(Artikel artikel)
        {
            _Artikel = artikel;
        }

        private void _SetzeAttribute()
        {
            _Artikel.Grunddaten.agru_memo = _Eigenschaften[0].Bezeichnung;
        }

        #endregion
    }
}
