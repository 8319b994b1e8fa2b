/*
 * Matches open invoice positions to delivery-advice positions. Each invoice header in status
 * StatusAktualisiert is read, and each of its open positions is looked up among the dadp rows by
 * customer order number and EAN. A hit is stored on the position as its dadp key plus
 * StatusZugeordnet. Save errors from all positions are gathered in one FehlerObjekt, which WeiseZu
 * returns, and one Info line reports how many positions were matched and how many stayed open.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Implementationen.Edifact;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen
{
    /// <summary>
    /// Ordnet jede offene Position der aktualisierten Rechnungen dem Wareneingang zu, den die
    /// eingelesene Lieferavis meldet: der Position der Lieferavis (dadp) mit derselben
    /// Bestellnummer des Händlers und derselben EAN (bei mehreren die zuerst eingelesene). Eine
    /// Position ohne passenden Wareneingang bleibt offen und wird im nächsten Lauf wieder versucht.
    /// </summary>
    public class InvoicWeZuordner : IInvoicWeZuordner
    {
        private readonly IInvkService _InvkService;
        private readonly IInvpService _InvpService;
        private readonly IDadpService _DadpService;

        /// <summary>
        /// Wires the default data services; the other constructor takes them from outside.
        /// </summary>
        public InvoicWeZuordner() : this(new InvkImplementation(), new InvpImplementation(), new DadpImplementation())
        {
        }

        public InvoicWeZuordner(IInvkService invkService, IInvpService invpService, IDadpService dadpService)
        {
            _InvkService = invkService;
            _InvpService = invpService;
            _DadpService = dadpService;
        }

        public FehlerObjekt WeiseZu(ServerParameter serverParameter)
        {
            var fehler = new FehlerObjekt();
            int zugeordnet = 0, offen = 0;
            foreach (var invk in _InvkService.HoleAlleMitStatus(serverParameter, InvkImplementation.StatusAktualisiert))
            {
                foreach (var invp in _InvpService.HoleOffeneFuer(serverParameter, invk.invk_key_invk))
                {
                    var dadp = _ErmittleWareneingang(serverParameter, invp);
                    if (dadp == null)
                    {
                        offen++;
                        continue;
                    }

                    invp.invp_key_dadp = dadp.dadp_key_dadp;
                    invp.invp_status = InvpImplementation.StatusZugeordnet;
                    invp.Status = ElementStatus.Geaendert;
                    // The position is counted as matched even when Speichere reports errors; those
                    // errors only end up in the returned FehlerObjekt.
                    fehler.AddRange(_InvpService.Speichere(serverParameter, invp));
                    zugeordnet++;
                }
            }

            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, $"{zugeordnet} Rechnungsposition(en) einem Wareneingang zugeordnet, {offen} ohne Wareneingang.",
                serverParameter.UserId, "InvoicWeZuordner");
            return fehler;
        }

        private Dadp _ErmittleWareneingang(ServerParameter serverParameter, Invp invp)
        {
            // Without an order number or an EAN there is nothing to match, so no query runs and
            // the position is counted as open.
            if (string.IsNullOrEmpty(invp.invp_auftragsnummer_kunde) || string.IsNullOrEmpty(invp.invp_ean))
                return null;

            // Both filters must match. Of several hits the one with the lowest dadp_key_dadp wins,
            // e.g. keys 17 and 9 give 9, and no hit gives null.
            return _DadpService.HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "dadp_auftragsnummer_kunde", invp.invp_auftragsnummer_kunde),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "dadp_ean", invp.invp_ean)
            }).OrderBy(d => d.dadp_key_dadp).FirstOrDefault();
        }
    }
}
