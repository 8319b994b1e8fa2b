using ElvoNex.Implementationen.Edifact;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen
{
    /// <summary>
    /// Aktualisiert die neu eingelesenen Rechnungen (invk_status 0): der Lieferant wird über die
    /// GLN der Rechnung ermittelt (lief_ilnummer, genau ein Lieferant), danach gilt die Rechnung
    /// als aktualisiert. Ohne eindeutigen Lieferanten bleibt invk_key_lief leer; das wird als
    /// Warnung geschrieben und ist kein Fehler.
    /// </summary>
    public class InvDatenAktualisierer : IInvDatenAktualisierer
    {
        private readonly IInvkService _InvkService;
        private readonly ILiefService _LiefService;

        public InvDatenAktualisierer() : this(new InvkImplementation(), new LiefImplementation())
        {
        }

        public InvDatenAktualisierer(IInvkService invkService, ILiefService liefService)
        {
            _InvkService = invkService;
            _LiefService = liefService;
        }

        public FehlerObjekt AktualisiereInvoice(ServerParameter serverParameter)
        {
            var fehler = new FehlerObjekt();
            foreach (var invk in _InvkService.HoleAlleMitStatus(serverParameter, InvkImplementation.StatusNeu))
            {
                var lieferant = _LiefService.HoleEindeutigenLieferantFuerIln(serverParameter, invk.invk_gln_lieferant);
                if (lieferant.Erfolgreich())
                    invk.invk_key_lief = lieferant.Inhalt.lief_key_lief;
                else
                    LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung, $"Rechnung {invk.invk_rechnungsnummer}: {lieferant.Fehler}",
                        serverParameter.UserId, "InvDatenAktualisierer");

                invk.invk_status = InvkImplementation.StatusAktualisiert;
                invk.invk_editdat = DatumsBereitsteller.Jetzt();
                invk.Status = ElementStatus.Geaendert;
                fehler.AddRange(_InvkService.Speichere(serverParameter, invk));
            }
            return fehler;
        }
    }
}
