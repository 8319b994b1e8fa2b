/*
 * Builds lists of Filterkriterium for reading Bkop, Bpag, Bpar, Bafs and Fili rows by order
 * number, Auftragsnr or branch number. Most methods return a single equality criterion built by
 * _ErstelleFilterMit. The Bpag and Bpar variants add a bpag_key_fili criterion when keyFili is not
 * 0, and that criterion widens to a SelectIn that also covers key 0 when keyFili equals a positive
 * keyFiliUnverteilteDispo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class FilterErstellerFuerAuftragsErmittler : IFilterErstellerFuerAuftragsErmittler
    {
        /// <summary>
        /// Matches on the order's bkop_bestnr; a null order throws ArgumentNullException.
        /// </summary>
        public IList<Filterkriterium> FilterkriterienFuer(Bkop auftrag)
        {
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }
            return new List<Filterkriterium>()
            {
                _ErstelleFilterMit("bkop_bestnr", auftrag.bkop_bestnr, Filtertyp.String)
            };
        }

        /// <summary>
        /// Null, empty or whitespace input yields an empty list rather than a criterion with a
        /// blank value.
        /// </summary>
        public IList<Filterkriterium> ErstelleFilterFuerBkop(string auftragsnummer)
        {
            if (string.IsNullOrWhiteSpace(auftragsnummer))
            {
                return new List<Filterkriterium>();
            }
            return new List<Filterkriterium>()
            {
                _ErstelleFilterMit("bkop_Auftragsnr", auftragsnummer, Filtertyp.String)
            };
        }

        /// <summary>
        /// keyFili 0 leaves only the bpag_bestnr criterion; any other value adds the branch
        /// criterion.
        /// </summary>
        public IList<Filterkriterium> ErstelleFilterFuerBpag(int bestellNr, int keyFili, int keyFiliUnverteilteDispo)
        {
            var filter = new List<Filterkriterium>()
            {
                _ErstelleFilterMit("bpag_bestnr", bestellNr, Filtertyp.String)
            };
            if (keyFili == 0)
            {
                return filter;
            }

            filter.Add(_ErstelleBpagKeyFiliFilter(keyFili, keyFiliUnverteilteDispo));
            return filter;
        }
        
        /// <summary>
        /// keyFili 0 delegates to the single-argument overload, giving only the bpar_bestnr
        /// criterion.
        /// </summary>
        public IList<Filterkriterium> ErstelleFilterFuerBpar(int bestellNr, int keyFili, int keyFiliUnverteilteDispo)
        {
            if (keyFili == 0)
            {
                return ErstelleFilterFuerBpar(bestellNr);
            }

            return new List<Filterkriterium>()
            {
                _ErstelleFilterMit("bpar_bestnr", bestellNr, Filtertyp.String),
                _ErstelleBpagKeyFiliFilter(keyFili, keyFiliUnverteilteDispo),
            };
        }
        
        public IList<Filterkriterium> ErstelleFilterFuerBpar(int bestellNr)
        {
            return new List<Filterkriterium>()
            {
                _ErstelleFilterMit("bpar_bestnr", bestellNr, Filtertyp.String),
            };
        }

        public IList<Filterkriterium> ErstelleFilterFuerBafs(int bestellNr)
        {
            return new List<Filterkriterium>()
            {
                _ErstelleFilterMit("bafs_bestnr", bestellNr, Filtertyp.String),
            };
        }

        public IList<Filterkriterium> ErstelleFilterFuerFili(int filialNr)
        {
            return new List<Filterkriterium>()
            {
                _ErstelleFilterMit("fili_fili", filialNr, Filtertyp.String),
            };
        }

        /// <summary>
        /// keyFili 5 with keyFiliUnverteilteDispo 5 gives SelectIn "5, 0", which also loads rows
        /// with branch key 0; with 7 or 0 as second argument it gives equality on 5.
        /// </summary>
        private Filterkriterium _ErstelleBpagKeyFiliFilter(int keyFili, int keyFiliUnverteilteDispo)
        {
            if (!_SollDateFuerFiliInverteilDispoGeladenWerden(keyFili, keyFiliUnverteilteDispo))
            {
                return _ErstelleFilterMit("bpag_key_fili", keyFili, Filtertyp.String);
            }

            // Invariant culture keeps the number text independent of the current culture.
            return _FilterkriteriumFuerSelectIn("bpag_key_fili", keyFili.ToString(CultureInfo.InvariantCulture) + ", 0");
        }

        private bool _SollDateFuerFiliInverteilDispoGeladenWerden(int keyFili, int keyFiliUnverteilteDispo)
        {
            // Both conditions are needed: a second argument of 0 or less never widens the filter,
            // even when it equals keyFili.
            return keyFiliUnverteilteDispo > 0 && keyFiliUnverteilteDispo == keyFili;
        }

        /// <summary>
        /// Always uses Operator.Gleich; the caller picks field, value and type.
        /// </summary>
        private Filterkriterium _ErstelleFilterMit(string tabellenfeld, object wert, Filtertyp typ)
        {
            return new Filterkriterium
            {
                Filtertyp = typ,
                Operator = Operator.Gleich,
                Tabellenfeld = tabellenfeld,
                Wert = wert
            };
        }

        private Filterkriterium _FilterkriteriumFuerSelectIn(string tabellenFeld, object wert)
        {
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.String,
                Operator = Operator.SelectIn,
                Tabellenfeld = tabellenFeld,
                Wert = wert
            };
        }
    }
}
