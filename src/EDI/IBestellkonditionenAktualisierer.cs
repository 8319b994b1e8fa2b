/*
 * Contract that updates prices from two PreisPosition lists, one of condition prices and one of
 * article prices.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public interface IBestellkonditionenAktualisierer
    {
        void AktualisierePreise(
            IList<PreisPosition> konditionsPreise, 
            IList<PreisPosition> artikelPreise);
    }
}
