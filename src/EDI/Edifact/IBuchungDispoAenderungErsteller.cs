/*
 * Builds BuchungDispoAenderung records for one Bpar position and Ordk head; the Liefertermin
 * variant also needs the previous DateTime and a keyFili, while the Preis variant needs a Bpag
 * auftragsGroesse instead.
 */
using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI.Edifact
{
  public interface IBuchungDispoAenderungErsteller
  {
    BuchungDispoAenderung ErstelleBuchungLieferterminAenderung(ServerParameter serverParameter, Bpar auftragsPosition, DateTime bisherigerLiefertermin, int keyFili, Ordk ordRspKopf);
    BuchungDispoAenderung ErstelleBuchungPreisAenderung(ServerParameter serverParameter, Bpar auftragsPosition, Bpag auftragsGroesse, Ordk ordRspKopf);
  }
}
