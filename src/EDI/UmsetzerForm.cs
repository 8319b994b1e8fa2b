/*
 * Maps an EDI property onto the form field of the article's Ausfuehrung, with a Form service
 * passed to the generic master-data base. The parameterless constructor creates a
 * FormImplementation, and the other constructor takes any IFormService.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerForm : UmsetzerStammdatenBasis<Form, IFormService>
    {
        //------------------------------------------------------------------------
        // Konstruktoren
        //------------------------------------------------------------------------
        public UmsetzerForm()
            : base(new FormImplementation())
        {
        }

        public UmsetzerForm(IFormService service)
            : base(service)
        {
        }

        //------------------------------------------------------------------------
        // Methoden
        //------------------------------------------------------------------------
        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._NichtZugeordneteEigenschaftenMerken"/>
        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            // Remembering unassigned values is not offered here, so this hook always throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._SetzeUm"/>
        protected override void _SetzeUm()
        {
        }
        
        /// <see cref="UmsetzerStammdatenBasis{Ausfuehrung}._UebernehmeEigenschaft"/>
        protected override void _UebernehmeEigenschaft()
        {
            // The current property's Id is written into aaus_form on the Ausfuehrung, not into the
            // base data.
            _Artikel.Ausfuehrung.aaus_form = _AktuelleEigenschaft.Id;
        }
    }
}
