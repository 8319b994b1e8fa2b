/*
 * Runs every order state of a history through an IAuftragAktualisierer, after telling it which
 * order to compare against. It hands back the very list it was given, changed in place rather than
 * copied. The reference has to be set before the loop because each Aktualisiere call compares
 * against it.
 */
using System.Collections.Generic;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    public class AuftragsanzeigeAufbereiter: IAuftragsanzeigeAufbereiter
    {
        private readonly IAuftragAktualisierer _AuftragAktualisierer;

        #region Konstruktoren und Dekonstruktoren

        public AuftragsanzeigeAufbereiter()
            : this(new AuftragsAktualisierer())
        {

        }

        public AuftragsanzeigeAufbereiter(IAuftragAktualisierer auftragAktualisierer)
        {
            _AuftragAktualisierer = auftragAktualisierer;
        }

        #endregion

        #region Implementierung von IAuftragsanzeigeAufbereiter

        /// <summary>
        /// The caller gets the input list itself, not a new collection; the reference may be null
        /// when AuftragsdatenErsteller found none.
        /// </summary>
        public IList<Auftrag> ErstelleFuer(IList<Auftrag> auftragshistorie, Auftrag referenzAuftrag)
        {
            _Aktualisiere(auftragshistorie, referenzAuftrag);
            return auftragshistorie;
        }

        #endregion


        #region Aktualisieren

        private void _Aktualisiere(IEnumerable<Auftrag> auftragshistorie, Auftrag referenzAuftrag)
        {
            _AuftragAktualisierer.SetzeReferenz(referenzAuftrag);
            foreach (Auftrag auftrag in auftragshistorie)
            {
                _AktualisiereFuer(auftrag);
            }
        }

        private void _AktualisiereFuer(Auftrag auftrag)
        {
            _AuftragAktualisierer.Aktualisiere(auftrag);
        }

        #endregion
    }
}
