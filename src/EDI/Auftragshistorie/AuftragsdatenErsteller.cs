/*
 * Turns comparison data into the order list shown for a selection. It builds the full history,
 * picks a reference order from it, keeps only the entries the selection asks for, renumbers them
 * from 1 and lets the display preparer update each one against the reference. The reference is
 * looked up in the unfiltered history, so it is found even when its own entry is filtered out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    public class AuftragsdatenErsteller: IAuftragsdatenErsteller
    {
        private readonly IAuftragshistorienErsteller _AuftragshistorienErsteller;
        private readonly IAuftragsanzeigeAufbereiter _AuftragsanzeigeAufbereiter;

        #region Konstruktoren und Dekonstruktoren

        public AuftragsdatenErsteller()
            : this(new AuftragshistorienErsteller(),
                    new AuftragsanzeigeAufbereiter())
        {
            
        }

        public AuftragsdatenErsteller(IAuftragshistorienErsteller auftragshistorienErsteller, IAuftragsanzeigeAufbereiter auftragsanzeigeAufbereiter)
        {
            _AuftragshistorienErsteller = auftragshistorienErsteller;
            _AuftragsanzeigeAufbereiter = auftragsanzeigeAufbereiter;
        }

        #endregion


        #region Implementierung von IAuftragsdatenErsteller

        public IList<Auftrag> ErstelleFuer(Vergleichsdaten vergleichsdaten, Auswahl auswahl)
        {
            var historie = _AuftragshistorienErsteller.ErstelleFuer(vergleichsdaten);
            // A null history yields an empty list, and neither the filter nor the preparer runs.
            if (historie == null)
            {
                return new List<Auftrag>();
            }
            var referenzAuftrag = _ErmittleReferenzAuftrag(historie, auswahl.Auftragsreferenz);
            var anzeigeHistorie = _EntferneNichtAnzuzeigendeAuftraegeAus(historie, auswahl);
            _VergebeNeueNummernFuer(anzeigeHistorie);
            return _AuftragsanzeigeAufbereiter.ErstelleFuer(anzeigeHistorie, referenzAuftrag);
        }

        private void _VergebeNeueNummernFuer(IEnumerable<Auftrag> anzeigeHistorie)
        {
            var i = 0;
            foreach (var auftrag in anzeigeHistorie)
            {
                auftrag.Nummer = ++i;
            }
        }

        /// <summary>
        /// The first entry is always kept; the others are added per selection flag and then sorted
        /// by their old Nummer. Example: numbers 1 current, 2-3 changes, 4 confirmation, 5
        /// original, with only Auftrag selected, give [1, 5], which the renumbering turns into 1,
        /// 2. First() throws on an empty history.
        /// </summary>
        private IList<Auftrag> _EntferneNichtAnzuzeigendeAuftraegeAus(IList<Auftrag> historie, Auswahl auswahl)
        {
            var ersterAuftrag = historie.First();
            var anzeigeListe = new List<Auftrag> { ersterAuftrag };
            if (auswahl.AlleAenderungen)
            {
                anzeigeListe.AddRange(historie.Where(x => !x.Equals(ersterAuftrag) && !x.IstAuftrag && !x.IstBestaetigung).ToList());
            }
            if (auswahl.Auftrag)
            {
               anzeigeListe.AddRange(historie.Where(x => !x.Equals(ersterAuftrag) && x.IstAuftrag).ToList());
            }
            if (auswahl.Bestaetigung)
            {
               anzeigeListe.AddRange(historie.Where(x => !x.Equals(ersterAuftrag) && x.IstBestaetigung).ToList());
            }
            return anzeigeListe.OrderBy(x => x.Nummer).ToList();
        }

        private Auftrag _ErmittleReferenzAuftrag(IEnumerable<Auftrag> auftragsHistorie, Auftragsreferenz referenz)
        {
            // Any value other than Auftragsreferenz.Auftrag searches for the first confirmation;
            // with no match the result is null.
            return auftragsHistorie.FirstOrDefault(auftrag => referenz == Auftragsreferenz.Auftrag ? auftrag.IstAuftrag : auftrag.IstBestaetigung);
        }

        #endregion
    }
}
