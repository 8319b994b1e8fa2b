/*
 * Sets the article's sorted flag from its single property.
 */
using System.IO;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerSortiert : UmsetzerBasis<Artikel>
    {
        protected Artikel _Artikel;


        public override void In(Artikel artikel)
        {
            // A null first property or a second property throws before the article is touched.
            _PrueferEigenschaften();
            _UebernehmeArtikel(artikel);
            _SetzeAttribute();
        }

        private void _PrueferEigenschaften()
        {
            if(_Eigenschaften[0] == null)
            {
                throw new InvalidDataException("Keine Eigenschaft gefunden.");
            }

            if (_Eigenschaften.Count > 1)
            {
                throw new InvalidDataException("Es wird nur eine Eigenschaft erwartet.");
            }
        }

        private void _UebernehmeArtikel(Artikel artikel)
        {
            _Artikel = artikel;
        }

        private void _SetzeAttribute()
        {
            // Only the exact text "1" gives true; "0", "01", " 1", empty or null all give false.
            _Artikel.Attribute.attr_sortiert = _Eigenschaften[0].Id == "1";
        }


    }
}
