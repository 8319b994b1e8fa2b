/*
 * Declares an updater of NOS settings for order-response positions and their article data, taking
 * database access through its own initialiser.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public interface INosAktivAktualisierer
    {
        FehlerObjekt AktualisiereNosFuer(ServerParameter serverParameter, IList<Ordp> ordpListe, IList<Artikel> artikelDatenListe);
        void InitialisiereNosAktivAktualisierer(IDbZugriff dbZugriff);
    }
}
