/*
 * Uses the base order lookup unchanged, except that an exception from the first-query match rules
 * is added to the error collection without logging and yields no head, so for that message no
 * order is created or read.
 */
using System;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class DesAdvAuftragsdatenErmittler : AuftragsdatenErmittler, IDesAdvAuftragsdatenErmittler
    {
        public DesAdvAuftragsdatenErmittler() : base(new AuftragsdatenImplementation(), new FiliImplementation(), new 
            LiefImplementation(),new ElvoNex.Implementationen.Buchungen.BkopImplementation(), new AuftragsUndFilialnummerErmittler())
        {}
        

        protected override Bkop _ErmittleAuftragAnhandVon(IList<Bkop> bkopListe)
        {
            try
            {
                return base._ErmittleAuftragAnhandVon(bkopListe);
            }
            catch (Exception e)
            {
                _Fehler.Add(new Fehler {Fehlermeldung = e.Message});
                return null;
            }
        }
    }
}
