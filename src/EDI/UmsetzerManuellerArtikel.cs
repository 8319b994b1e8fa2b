using GlobaleDefinitionen;
using System;
using System.IO;

namespace Implementationen.EDI
{
    /// <summary>
    /// Sets the manual-article flag from exactly one property.
    /// </summary>
    public class UmsetzerManuellerArtikel : UmsetzerBasis<Artikel>
    {
        private Artikel _Artikel;
        private bool _IstManuellerArtikel;

        /// <summary>
        /// Setzt diese EDI Eigenschaft entsprechend auf den angegebenen Artikel um.
        /// </summary>
        public override void In(Artikel artikel)
        {            
           // Properties are checked before the article is stored, so an invalid call leaves the
           // previous article in the field.
           _PrueferEigenschaften();
           _UebernehmeArtikel(artikel);
           _SetzeAttribute();
        }

        private void _PrueferEigenschaften()
        {
            if (_Eigenschaften == null || _Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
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

        /// <summary>
        /// Trägt den EDI Eigenschaftswert in die entsprechenden Attribute ein.
        /// </summary>
        private void _SetzeAttribute()
        {
            // Only "true" in any letter case sets the flag; every other text clears it.
            _IstManuellerArtikel = false;
            if (_Eigenschaften[0].Bezeichnung.ToLower() == "true")
            {
                // The field is reset on every call, so a value from an earlier call does not carry over.
                _IstManuellerArtikel = true;
            }

            _Artikel.Grunddaten.agru_manueller_artikel = _IstManuellerArtikel;
        }
    }
}
