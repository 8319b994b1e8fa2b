/*
 * Fills one dimension of the article's measurement text from a single property. When the text is
 * empty it starts from the template "L/B/H/K". Each call inserts the property's Id behind the
 * letter that matches its property kind, so calls for the four kinds on the same article build up
 * the full text.
 */
using System.IO;
using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI
{
    public class UmsetzerSelviroMasse : UmsetzerBasis<Artikel>
    {
        protected Artikel _Artikel;


        public override void In(Artikel artikel)
        {
            _PrueferEigenschaften();
            _UebernehmeArtikel(artikel);
            _SetzeDafaultWert();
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

        private void _SetzeDafaultWert()
        {
            // Only an empty value is replaced, which keeps the values written by earlier calls.
            if(string.IsNullOrEmpty(_Artikel.Attribute.attr_masse))
            {
                _Artikel.Attribute.attr_masse = @"L/B/H/K";
            }
        }

        private void _SetzeAttribute()
        {
            switch (_Eigenschaften[0].Eigenschaft)
            {
                case Artikeleigenschaft.Selviro_Masse_L:
                    // With Id "40" on the template this gives "L40/B/H/K"; a following
                    // Selviro_Masse_H call with Id "12" then gives "L40/B/H12/K".
                    _Artikel.Attribute.attr_masse = _Artikel.Attribute.attr_masse.Replace("L", "L" + _Eigenschaften[0].Id);
                    break;
                case Artikeleigenschaft.Selviro_Masse_B:
                    _Artikel.Attribute.attr_masse = _Artikel.Attribute.attr_masse.Replace("B", "B" + _Eigenschaften[0].Id);
                    break;
                case Artikeleigenschaft.Selviro_Masse_H:
                    _Artikel.Attribute.attr_masse = _Artikel.Attribute.attr_masse.Replace("H", "H" + _Eigenschaften[0].Id);
                    break;
                case Artikeleigenschaft.Selviro_Masse_K:
                    _Artikel.Attribute.attr_masse = _Artikel.Attribute.attr_masse.Replace("K", "K" + _Eigenschaften[0].Id);
                    break;
                // Other property kinds leave the text as it is, although the template may already
                // have been set above.
                default:
                    break;
            }
        }
    }
}
