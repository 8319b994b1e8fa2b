/*
 * Builds a flat list of orders for a server parameter and a selection. It first has the
 * comparison-data finder load its entries, then hands each entry with the selection to the
 * order-data builder and concatenates the orders that come back. The parameter and selection are
 * kept in fields between these steps, so Ermittle must run validation, loading and building in
 * that fixed order.
 */
using System;
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    public class DatenErmittler : IDatenErmittler
    {
        public DatenErmittler() : this(new VergleichsdatenErmittler(), new AuftragsdatenErsteller())
        {
        }

        public DatenErmittler(IVergleichsdatenErmittler vergleichsdatenErmittler, IAuftragsdatenErsteller auftragsdatenErsteller)
        {
            _VergleichsdatenErmittler = vergleichsdatenErmittler;
            _AuftragsdatenErsteller = auftragsdatenErsteller;
        }

        /// <summary>
        /// Throws ArgumentNullException before any lookup if either argument is null; when the
        /// finder yields no comparison entries the result is an empty list, not null.
        /// </summary>
        public IList<Auftrag> Ermittle(ServerParameter parameter, Auswahl auswahl)
        {
            _PruefeParameter(parameter, auswahl);
            _ErmittleVergleichdaten();
            return _ErmitteAuftraege();
        }

        private void _PruefeParameter(ServerParameter serverParameter, Auswahl auswahl)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException(nameof(serverParameter));
            }

            if (auswahl == null)
            {
                throw new ArgumentNullException(nameof(auswahl));
            }

            _ServerParameter = serverParameter;
            _Auswahl = auswahl;
        }

        private void _ErmittleVergleichdaten()
        {
            _VergleichsdatenErmittler.Ermittle(_ServerParameter, _Auswahl);
        }

        private IList<Auftrag> _ErmitteAuftraege()
        {
            var auftragsListe = new List<Auftrag>();
            // Relies on _ErmittleVergleichdaten having filled the finder's Vergleichsdaten first;
            // this method does not trigger loading itself.
            foreach (var vergleichsdaten in _VergleichsdatenErmittler.Vergleichsdaten)
            {
                auftragsListe.AddRange(_AuftragsdatenErsteller.ErstelleFuer(vergleichsdaten, _Auswahl));
            }

            return auftragsListe;
        }

        private readonly IVergleichsdatenErmittler _VergleichsdatenErmittler;
        private readonly IAuftragsdatenErsteller _AuftragsdatenErsteller;
        private ServerParameter _ServerParameter;
        private Auswahl _Auswahl;
    }
}
