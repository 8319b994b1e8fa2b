using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Converts the storage place property into the article's version data.
    /// </summary>
    public class UmsetzerLagerplatz : UmsetzerStammdatenBasis<Lage, ILageService>
    {
        //------------------------------------------------------------------------
        // Konstruktoren
        //------------------------------------------------------------------------
        public UmsetzerLagerplatz()
            : base(new LageImplementation())
        {
        }

        /// <summary>
        /// Lets a different storage place service be passed in.
        /// </summary>
        public UmsetzerLagerplatz(ILageService service)
            : base(service)
        {
        }

        //------------------------------------------------------------------------
        // Methoden
        //------------------------------------------------------------------------
        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._NichtZugeordneteEigenschaftenMerken"/>
        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            // Recording unmatched values is not supported and throws.
            throw new NotSupportedException();
        }

        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._SetzeUm"/>
        protected override void _SetzeUm()
        {
        }
        
        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._UebernehmeEigenschaft"/>
        protected override void _UebernehmeEigenschaft()
        {
            // The storage place is stored by the property's Id as it comes in.
            _Artikel.Ausfuehrung.aaus_lagerplatz = _AktuelleEigenschaft.Id;
        }
    }
}
