/*
 * Declares an updater that applies the given dispo-change bookings to a list of bookings.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    public interface IBuchungDispoAenderungAktualisierer
    {
        void Aktualisiere(IList<IBuchung> buchungen, IList<BuchungDispoAenderung> dispoAenderungBuchungen);
    }
}
