/*
 * Declares a grouping step over a booking list that returns nothing.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    public interface IBuchungDispoAenderungGruppierer
    {
        void Gruppiere(IList<IBuchung> buchungen);
    }
}
