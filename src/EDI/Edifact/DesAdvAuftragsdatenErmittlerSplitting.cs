/*
 * Runs the inherited splitting order-data lookup and turns any exception it throws into an entry
 * in the shared error list. The caller always gets that list back instead of an exception.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;
using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI.Edifact
{
    public class DesAdvAuftragsdatenErmittlerSplitting : AuftragsdatenErmittlerSplitting, IDesAdvAuftragsdatenErmittler
    {
        public DesAdvAuftragsdatenErmittlerSplitting()
          : this(new AuftragsUndFilialnummerErmittler(), new AuftragsdatenImplementation(), new BplaImplementation())
        {
        }

        public DesAdvAuftragsdatenErmittlerSplitting(
          IAuftragsUndFilialnummerErmittler auftragsUndFilialnummerErmittler,
          IAuftragsdatenService auftragsdatenService,
          IBplaService bplaService)
          : base(auftragsUndFilialnummerErmittler, auftragsdatenService, bplaService)
        {
        }

        public override FehlerObjekt ErmittleAuftragsdaten(
          ServerParameter serverParameter,
          string haendlerAuftragsnummer,
          string lieferantenAuftragsnummer,
          string glnLieferant,
          int? keyVert)
        {
            // The base result is ignored. Whatever reaches _Fehler, whether from the base call or
            // from the catch below, is returned as one list, so callers read errors only from the
            // return value.
            try
            {
                base.ErmittleAuftragsdaten(serverParameter, haendlerAuftragsnummer, lieferantenAuftragsnummer, glnLieferant, keyVert);
            }
            catch (Exception ex)
            {
                _Fehler.Add(new Fehler()
                {
                    Fehlermeldung = ex.Message
                });
            }
            return _Fehler;
        }
    }
}
