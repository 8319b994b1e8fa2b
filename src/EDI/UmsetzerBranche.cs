/*
 * Maps an EDI property onto the sector field in the article's base data. The generic master-data
 * handling comes from UmsetzerStammdatenBasis with a Bran service; the parameterless constructor
 * supplies a BranImplementation, and the other constructor accepts any IBranService.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Kapselt die spezifische Umsetzung einer Branche
    /// </summary>
    public class UmsetzerBranche : UmsetzerStammdatenBasis<Bran, IBranService>
    {
        //------------------------------------------------------------------------
        // Konstruktoren
        //------------------------------------------------------------------------
        public UmsetzerBranche()
            : base(new BranImplementation())
        {
        }

        public UmsetzerBranche(IBranService service)
            : base(service)
        {
        }

        //------------------------------------------------------------------------
        // Methoden
        //------------------------------------------------------------------------
        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._NichtZugeordneteEigenschaftenMerken"/>
        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            // Unassigned values are not supported by this converter, so any call fails with
            // NotSupportedException instead of storing the value.
            throw new NotSupportedException();
        }

        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._SetzeUm"/>
        protected override void _SetzeUm()
        {
        }
        
        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._UebernehmeEigenschaft"/>
        protected override void _UebernehmeEigenschaft()
        {
            // The Id of the current property, not its Bezeichnung, is copied into agru_branche.
            _Artikel.Grunddaten.agru_branche = _AktuelleEigenschaft.Id;
        }
    }
}
