/*
 * Writes the first property's Id, cut with KuerzeAuf(30), into the article's designation, supplier
 * designation and supplier model fields, after rejecting a null article.
 */
using System;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI
{
    public class UmsetzerModell : UmsetzerBasis<Artikel>
    {
        private Artikel _Artikel;

        public override void In(Artikel artikel)
        {
            _UebernehmeArtikel(artikel);
            // Runs after the article is stored because the null check reads the field, not the
            // argument.
            _PruefeDatenVordemUmsetzen();
        }

        private void _PruefeDatenVordemUmsetzen()
        {
            _PruefeArtikel();
            _EintrageModellInArtikel();
        }

        private void _EintrageModellInArtikel()
        {
            string key = _ErmittleModell();
            _Artikel.Grunddaten.agru_libez = key;
            _Artikel.Grunddaten.agru_bez = key;
            _Artikel.Grunddaten.agru_limod = key;
        }

        private string _ErmittleModell()
        {
            // Falls back to an empty string when KuerzeAuf returns null, so the three fields
            // receive the same non-null text.
            return _Eigenschaften[0].Id.KuerzeAuf(30) ?? string.Empty;
        }

        private void _PruefeArtikel()
        {
            if (_Artikel == null)
            {
                throw new ArgumentNullException("Artikel");
            }
        }

        private void _UebernehmeArtikel(Artikel artikel)
        {
            _Artikel = artikel;
        }
    }
}
