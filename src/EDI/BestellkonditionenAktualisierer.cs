/*
 * Extends a supplier's order-condition price list with the price breaks that the article's own
 * price list has but the condition lacks. AktualisierePreise stores both lists in fields, and the
 * private helpers work on those fields. Article prices are walked in ascending arek_pos_ref order.
 * Each break missing from the condition gets a copy of the nearest condition price at or above it.
 * That copy is resized to the article's arek_pos_ref and appended to the caller's condition list
 * in place.
 */
using System.Collections.Generic;
using System.Linq;

using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen.EDI
{
    public class BestellkonditionenAktualisierer : IBestellkonditionenAktualisierer
    {
        #region Felder

        /// <summary>
        /// Produces the copies that become new condition entries; the parameterless constructor
        /// supplies a PreislistenModifizierer.
        /// </summary>
        private readonly IPreislistenModifizierer _PreislistenModifizierer;
        /// <summary>
        /// Set at the start of each AktualisierePreise call and read by the helpers; the condition
        /// list is the caller's own and is changed directly.
        /// </summary>
        private IList<PreisPosition> _KonditionsPreise;
        private IList<PreisPosition> _ArtikelPreise;

        #endregion

        #region Konstruktoren

        public BestellkonditionenAktualisierer()
            : this(preislistenModifizierer: new PreislistenModifizierer()) {}

        public BestellkonditionenAktualisierer(IPreislistenModifizierer preislistenModifizierer)
        {
            _PreislistenModifizierer = preislistenModifizierer;
        }

        #endregion

        #region IBestellkonditionenAktualisierer

        public void AktualisierePreise(IList<PreisPosition> konditionsPreise, IList<PreisPosition> artikelPreise)
        {
            // The condition list is required, and null throws ArgumentNullException, while a null
            // or empty article list only ends the call without changes.
            _PruefeKondition(konditionsPreise);
            if (!_SindDieArtikelPreiseGueltig(artikelPreise))
            {
                return;
            }
            _UebernehmeArtikelpreise(artikelPreise);

            _ErweiterePreisspruegeInKondition();
        }

        private void _ErweiterePreisspruegeInKondition()
        {
            // With a single article price there is no break to add, so the condition stays
            // untouched.
            if (_HatDerArtikelKeinePreisspruenge())
            {
                return;
            }
            _FuegeDieArtikelPreisspuengeInDieKonditionHinzu();
        }

        private void _FuegeDieArtikelPreisspuengeInDieKonditionHinzu()
        {
            var preise = _SortiereArtikelPreiseNachGroesse();
            foreach (var artikelPreis in preise)
            {
                _FuegeEinenPreisspungZuKonditionHinzu(artikelPreis);
            }
        }

        private IEnumerable<PreisPosition> _SortiereArtikelPreiseNachGroesse()
        {
            return _ArtikelPreise.OrderBy(pp => pp.Ek.arek_pos_ref).ToList();
        }

        private void _FuegeEinenPreisspungZuKonditionHinzu(PreisPosition artikelPreis)
        {
            if (_IstDerPreisInKonditionenVorhanden(artikelPreis))
            {
                return;
            }
            _ErstellePreisprungInKondition(artikelPreis);
        }

        private void _ErstellePreisprungInKondition(PreisPosition artikelPreis)
        {
            // Worked example: condition breaks 10 and 50, article breaks 5, 10, 20. Break 5 copies
            // the entry at 10, break 10 already exists and is skipped, and break 20 copies the
            // entry at 50. The condition ends as 10, 50, 5, 20, since new entries are appended,
            // not sorted.
            var kleinsterPreisInKondition = _ErmittleDenMoeglichenKleinstenPreisprungInKondition(artikelPreis);
            var preisKopie = _KlonePreisPositionAus(kleinsterPreisInKondition);
            _PasseGroesseAn(artikelPreis, preisKopie);
            _TragePreisInKonditionEin(preisKopie);
        }

        private void _TragePreisInKonditionEin(PreisPosition preis)
        {
            _KonditionsPreise.Add(preis);
        }

        private void _PasseGroesseAn(PreisPosition artikelPreis, PreisPosition preisKopie)
        {
            preisKopie.Ek.arek_pos_ref = artikelPreis.Ek.arek_pos_ref;
            preisKopie.Vk.arvk_pos_ref = artikelPreis.Vk.arvk_pos_ref;
        }

        private PreisPosition _KlonePreisPositionAus(PreisPosition preis)
        {
            return _PreislistenModifizierer.ErzeugeNeuenPreisAus(preis);
        }

        private PreisPosition _ErmittleDenMoeglichenKleinstenPreisprungInKondition(PreisPosition artikelPreis)
        {
            // Picks the condition entry with the smallest arek_pos_ref that is still at least the
            // article's; null when no entry is that large.
            return _KonditionsPreise
                .Where(x => x.Ek.arek_pos_ref >= artikelPreis.Ek.arek_pos_ref)
                .OrderBy(p => p.Ek.arek_pos_ref)
                .FirstOrDefault();
        }

        private bool _IstDerPreisInKonditionenVorhanden(PreisPosition preis)
        {
            // Existence is decided by equal arek_pos_ref alone; the prices themselves are not
            // compared.
            return _KonditionsPreise.FirstOrDefault(x => x.Ek.arek_pos_ref == preis.Ek.arek_pos_ref) != null;
        }

        private bool _HatDerArtikelKeinePreisspruenge()
        {
            return _ArtikelPreise.Count <= 1;
        }

        private void _UebernehmeArtikelpreise(IList<PreisPosition> artikelPreise)
        {
            _ArtikelPreise = artikelPreise;
        }

        private bool _SindDieArtikelPreiseGueltig(IList<PreisPosition> artikelPreise)
        {
            return artikelPreise != null && artikelPreise.Count > 0;
        }

        private void _PruefeKondition(IList<PreisPosition> konditionsPreise)
        {
            if (konditionsPreise == null)
            {
                throw new System.ArgumentNullException("konditionsPreise");
            }
            _KonditionsPreise = konditionsPreise;
        }

        #endregion
    }
}
