/*
 * The three Lies methods take a Bkop and a keyFili and return void, exposing data only through the
 * get-only Auftrag property; two of them also take a lieferantenAuftragsNr. The ErmittleAuftraege
 * methods return lists of Bkop, found either by both order numbers plus keyLief or by one
 * auftragsnummer, and ErstelleNeuenAuftrag returns a single Bkop. IDbZugriff appears only as the
 * Initialisiere parameter.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Edi;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
  public interface IAuftragsdatenService
  {
    void Initialisiere(IDbZugriff dbZugriff);
    void LiesAuftragsdaten(ServerParameter parameter, Bkop bkop, int keyFili);
    void LiesAuftragsdatenOhneLieferantenAuftragsNr(ServerParameter parameter, Bkop bkop, string lieferantenAuftragsNr, int keyFili);
    void LiesAuftragsdatenMitLieferantenAuftragsNr(ServerParameter parameter, Bkop bkop, string lieferantenAuftragsNr, int keyFili);

    Auftragsdaten Auftrag { get; }

    IList<Bkop> ErmittleAuftraegeFuer(ServerParameter parameter, string auftragsnummerLieferant, string auftragsnummer, int keyLief);
    IList<Bkop> ErmittleAuftraegeOhneFuehrendeNullen(ServerParameter parameter, string auftragsnummerLieferant, string auftragsnummer, int keyLief);
    IList<Bkop> ErmittleAuftraegeFuer(ServerParameter parameter, string auftragsnummer);
    /// <summary>
    /// keyVert is nullable here as well, matching IAuftragsdatenErmittler.ErmittleAuftragsdaten.
    /// </summary>
    Bkop ErstelleNeuenAuftrag(ServerParameter parameter, string auftragsnummer, string auftragsnummerLieferant, int keyLief, int? keyVert);
  }
}
