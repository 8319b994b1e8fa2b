/*
 * Loads the orders for a selection and pairs each one with its confirmation and changes, exposing
 * the resulting comparison entries through the Vergleichsdaten property. The change-data finder is
 * primed once with the order numbers of all loaded orders and only then queried per order number,
 * so HoleFuer must run before HoleBestaetigung and HoleAenderungen.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Auftragshistorie
{
    public class VergleichsdatenErmittler : IVergleichsdatenErmittler
    {
        public IList<Vergleichsdaten> Vergleichsdaten { get; set; }

        public VergleichsdatenErmittler() : this(new AuftragsAenderungsdatenErmittler(), new AuftragsErmittler())
        {
        }

        public VergleichsdatenErmittler(IAuftragsAenderungsdatenErmittler auftragsAenderungsdatenErmittler, IAuftragsErmittler auftragsErmittler)
        {
            _AuftragsAenderungsdatenErmittler = auftragsAenderungsdatenErmittler;
            _AuftragsErmittler = auftragsErmittler;
        }

        public void Ermittle(ServerParameter parameter, GlobaleDefinitionen.Edi.Auftragshistorie.Auswahl auswahl)
        {
            // The list is replaced on every call, so a null or empty order result leaves an empty
            // list rather than the previous call's entries.
            Vergleichsdaten = new List<Vergleichsdaten>();
            _Auftragsliste = _AuftragsErmittler.ErmittleAuftraegeFuer(parameter, auswahl);
            if (_AuftragslisteIstLeer())
            {
                return;
            }

            _InitialisiereAuftragsAenderungsdaten(parameter);

            foreach (var auftrag in _Auftragsliste)
            {
                var ordk = _AuftragsAenderungsdatenErmittler.HoleBestaetigung(auftrag.BestellNr);
                var ordc = _AuftragsAenderungsdatenErmittler.HoleAenderungen(auftrag.BestellNr);
                Vergleichsdaten.Add(new Vergleichsdaten {AktuellerAuftrag = auftrag, Auftragsbestaetigung = ordk, Aenderungen = ordc});
            }
        }

        private void _InitialisiereAuftragsAenderungsdaten(ServerParameter parameter)
        {
            // Collects the order number of every loaded order, duplicates included, for a single
            // batch load.
            var auftragsnummern = _Auftragsliste.Select(x => x.BestellNr).ToList();
            _AuftragsAenderungsdatenErmittler.HoleFuer(parameter, auftragsnummern);
        }

        private bool _AuftragslisteIstLeer()
        {
            return _Auftragsliste == null || _Auftragsliste.Count == 0;
        }

        private readonly IAuftragsErmittler _AuftragsErmittler;
        private readonly IAuftragsAenderungsdatenErmittler _AuftragsAenderungsdatenErmittler;
        private IList<GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag> _Auftragsliste;
    }
}
