/*
 * Copies the designation, not the Id, of the article's single property into the article's shop
 * long text.
 */
using System.IO;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerShopLangtext : UmsetzerBasis<Artikel>
    {
        protected Artikel _Artikel;


        public override void In(Artikel artikel)
        {
            // Rejects a null first property or more than one property before the article is
            // stored.
            _PrueferEigenschaften();
            _UebernehmeArtikel(artikel);
            _SetzeAttribute();
        }

        private void _PrueferEigenschaften()
        {
            if (_Eigenschaften[0] == null)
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
            // The designation is passed through as is, including null.
            _Artikel.ShopLangtext = _Eigenschaften[0].Bezeichnung;
        }


    }
}
