/*
 * Declares an update of stock for NOS order data from NOS settings and a stock list.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Nos
{
    public interface INosAuftragsdatenDispoAktualisierer
    {
        void AktualisiereBestand(ServerParameter serverParameter, Nose nose, IList<Abes> bestand);
    }
}
