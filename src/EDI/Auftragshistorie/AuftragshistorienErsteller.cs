/*
 * Builds a list of order states, newest first, from a current order and its stored change records.
 * Each step copies the previous state into _Auftragszustand, applies one change key's records to
 * it and appends the result to _Auftragshistorie. The list therefore runs from the current order
 * down to a state flagged as the original order. The state, the saved date values and the list are
 * instance fields shared by all private steps, and each ErstelleFuer call overwrites them, so one
 * instance serves one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    public class AuftragshistorienErsteller : IAuftragshistorienErsteller
    {
        private readonly ObjektKopierer _ObjektKopierer;
        private List<Auftrag> _Auftragshistorie;
        private Auftrag _Auftragszustand;
        private Vergleichsdaten _Vergleichsdaten;
        private Nullable<DateTime> _Veroeffentlicht;
        private DateTime _Liefertermin;

        #region Konstruktoren und Dekonstruktoren

        public AuftragshistorienErsteller()
        {
            _ObjektKopierer = new ObjektKopierer();
        }

        #endregion

        #region Implementierung von IAuftragshistorieErsteller

        public IList<Auftrag> ErstelleFuer(Vergleichsdaten vergleichsdaten)
        {
            _PruefeParameter(vergleichsdaten);
            _ErstelleAuftragsHistorie();
            return _Auftragshistorie;
        }

        private void _PruefeParameter(Vergleichsdaten vergleichsdaten)
        {
            if (vergleichsdaten == null)
            {
                throw new ArgumentNullException("vergleichsdaten");
            }
            _Vergleichsdaten = vergleichsdaten;
        }

        #endregion

        #region Erstellung

        /// <summary>
        /// The order matters: each step builds on the state the previous one left in
        /// _Auftragszustand, and numbering must run last so that every appended state is counted.
        /// </summary>
        private void _ErstelleAuftragsHistorie()
        {
            _ErstelleAuftragslisteMitAktuellemAuftrag();
            _DurchlaufeAlleAenderungen();
            _ErweitereHistorieUmdieAuftragsbestaetigung();
            _ErweitereHistorieUmdenOriginalAuftrag();
            _TrageDieLaufendeNummerEin();
        }

        private void _ErstelleAuftragslisteMitAktuellemAuftrag()
        {
            _Auftragshistorie = new List<Auftrag>();
            _ErstelleAuftragszustandAus(_Vergleichsdaten.AktuellerAuftrag, 0);
            _ErweitereAuftragslisteUmDenAktuellenAuftragszustand();
        }

        /// <summary>
        /// Every new state starts with both flags cleared and callers set IstAuftrag or
        /// IstBestaetigung afterwards, so a flag never carries over from the state it was copied
        /// from.
        /// </summary>
        private void _ErstelleAuftragszustandAus(Auftrag aktuellerAuftrag, int keyOrdk)
        {
            _Kopiere(aktuellerAuftrag);
            _Auftragszustand.KeyOrdk = keyOrdk;
            _Auftragszustand.IstAuftrag = false;
            _Auftragszustand.IstBestaetigung = false;
        }

        private void _Kopiere(Auftrag aktuellerAuftrag)
        {
            // The source's two date values are saved and replaced with DateTime.Now before the
            // copy is made. They are then written back to both the source and the copy, so the
            // copy ends up with the original dates. If the copier throws, the source is left
            // holding the current time.
            _MerkeDatumswerte(aktuellerAuftrag);
            _Auftragszustand = _ObjektKopierer.KopiereObjekt<Auftrag>(aktuellerAuftrag);
            _SetzeDatumswerte(aktuellerAuftrag);
        }

        private void _MerkeDatumswerte(Auftrag aktuellerAuftrag)
        {
            _Veroeffentlicht = aktuellerAuftrag.Veroeffentlicht;
            _Liefertermin = aktuellerAuftrag.Liefertermin;
            aktuellerAuftrag.Veroeffentlicht = DateTime.Now;
            aktuellerAuftrag.Liefertermin = DateTime.Now;
        }

        private void _SetzeDatumswerte(Auftrag aktuellerAuftrag)
        {
            aktuellerAuftrag.Veroeffentlicht = _Veroeffentlicht;
            aktuellerAuftrag.Liefertermin = _Liefertermin;
            _Auftragszustand.Veroeffentlicht = _Veroeffentlicht;
            _Auftragszustand.Liefertermin = _Liefertermin;
        }

        private void _ErweitereAuftragslisteUmDenAktuellenAuftragszustand()
        {
            _Auftragshistorie.Add(_Auftragszustand);
        }

        private void _DurchlaufeAlleAenderungen()
        {
            if (_Vergleichsdaten.Aenderungen == null)
            {
                return;
            }
            // Distinct change keys, highest first, each produce one state. Example: records with
            // keys 7, 5, 7 and 3 give states for 7, 5 and 3, in that order, each built on the one
            // before.
            var aenderungenOrdnerNachDatum = _Vergleichsdaten.Aenderungen.OrderByDescending(x => x.ordc_key_ordk).Select(x => x.ordc_key_ordk).Distinct().ToList();
            foreach (var keyOrdk in aenderungenOrdnerNachDatum)
            {
                _ErstelleFuerImport(keyOrdk);
            }
        }

        private void _ErweitereHistorieUmdieAuftragsbestaetigung()
        {
            if (_Auftragshistorie.Any() && _Vergleichsdaten.Auftragsbestaetigung != null)
            {
                // Only the oldest state built so far is compared; if it already carries the
                // confirmation key, no extra confirmation state is added.
                if (_Auftragshistorie.Last().KeyOrdk != _Vergleichsdaten.Auftragsbestaetigung.ordk_key_ordk)
                {
                    // The confirmation state is built from the last replayed state, the oldest
                    // state built so far.
                    _ErstelleAuftragszustandAus(_Auftragszustand, _Vergleichsdaten.Auftragsbestaetigung.ordk_key_ordk);
                    _Auftragszustand.IstBestaetigung = true;
                    _Auftragszustand.AuftragsStatus = 2;
                    _Auftragszustand.StandVom = _Vergleichsdaten.Auftragsbestaetigung.ordk_editdat;
                    _ErweitereAuftragslisteUmDenAktuellenAuftragszustand();
                }
            }
        }

        private void _ErweitereHistorieUmdenOriginalAuftrag()
        {
            // The original order is always appended, as a copy of the oldest state with key 0 and
            // status 0. With no changes and no confirmation it is simply a copy of the current
            // state.
            _ErstelleAuftragszustandAus(_Auftragszustand, 0);
            _Auftragszustand.IstAuftrag = true;
            _Auftragszustand.AuftragsStatus = 0;
            _ErweitereAuftragslisteUmDenAktuellenAuftragszustand();
        }

        private void _TrageDieLaufendeNummerEin()
        {
            // Numbering starts at 1 for the current state and rises toward the original;
            // AuftragsdatenErsteller filters and sorts by these numbers.
            var laufendeNr = 1;
            foreach (var auftrag in _Auftragshistorie)
            {
                auftrag.Nummer = laufendeNr++;
            }
        }

        private void _ErstelleFuerImport(int keyOrdk)
        {
            _ErstelleAuftragszustandAus(_Auftragszustand, keyOrdk);
            // A key equal to the confirmation key marks this state as the confirmation and takes
            // the confirmation's edit date as StandVom, though the key's records below may
            // overwrite StandVom with their creation date. Every other key gets status 3.
            if (_Vergleichsdaten.Auftragsbestaetigung != null && _Vergleichsdaten.Auftragsbestaetigung.ordk_key_ordk == keyOrdk)
            {
                _Auftragszustand.IstBestaetigung = true;
                _Auftragszustand.AuftragsStatus = 2;
                _Auftragszustand.StandVom = _Vergleichsdaten.Auftragsbestaetigung.ordk_editdat;
            }
            else
            {
                _Auftragszustand.AuftragsStatus = 3;
            }
            foreach (var aenderung in _Vergleichsdaten.Aenderungen.Where(x=>x.ordc_key_ordk == keyOrdk))
            {
                _AktualisiereDenAktuellenAuftragszustand(aenderung);
            }
            _ErweitereAuftragslisteUmDenAktuellenAuftragszustand();
        }

        private void _AktualisiereDenAktuellenAuftragszustand(GlobaleDefinitionen.Ordc ordc)
        {
            // Each record moves StandVom to its creation date even when it changes nothing else,
            // so the last matching record in Aenderungen decides the date.
            _AktualisiereDasDatum(ordc);
            _AktualisiereDieMengeFuer(ordc);
            _AktualisiereDenLieferterminFuer(ordc);
            _AktualisiereDiePreiseFuer(ordc);
        }

        private void _AktualisiereDasDatum(Ordc ordc)
        {
            _Auftragszustand.StandVom = ordc.ordc_anlagedatum;
        }

        private void _AktualisiereDieMengeFuer(Ordc ordc)
        {
            // A null or zero quantity skips the record. Otherwise the record's quantity is
            // subtracted from the matching size entry, so 10 with a record of 3 becomes 7. When no
            // entry has that PosRef, a new one with size "-" and the record's quantity as given is
            // added.
            if (ordc.ordc_menge == null || ordc.ordc_menge == 0)
            {
                return;
            }
            var auftragsposition = _ErmittleAuftragspositionFuer(ordc);
            if (auftragsposition == null)
            {
                return;
            }
            var auftragsmenge = _ErmittleAuftragsmenge(ordc, auftragsposition);
            var menge = ordc.ordc_menge ?? 0;
            if (auftragsmenge == null)
            {
                auftragsposition.Auftragsmengen.Add(new Auftragsmenge {Groesse = "-", PosRef = ordc.ordc_pos_ref, Menge = menge});
            }
            else
            {
                auftragsmenge.Menge = auftragsmenge.Menge - menge;
            }
        }

        private void _AktualisiereDenLieferterminFuer(Ordc ordc)
        {
            if (ordc.ordc_liefertermin == null)
            {
                return;
            }
            var auftragsposition = _ErmittleAuftragspositionFuer(ordc);
            if (auftragsposition == null)
            {
                return;
            }
            auftragsposition.Liefertermin = ordc.ordc_liefertermin.Value;
        }

        private void _AktualisiereDiePreiseFuer(Ordc ordc)
        {
            if (_GibtEsKeinePreiseInOrdc(ordc))
            {
                return;
            }
            // Records with a PosRef of 0 or less never touch prices, though the quantity step
            // above still handles them.
            if (_IstDiePosRefKleinerGleichNull(ordc))
            {
                return;
            }
            var auftragsposition = _ErmittleAuftragspositionFuer(ordc);
            if (auftragsposition == null)
            {
                return;
            }
            var auftragsmenge = _ErmittleAuftragsmenge(ordc, auftragsposition);
            if (auftragsmenge == null)
            {
                return;
            }
            _UebernehmeOrdcWerteInAuftragsmengeEin(ordc, auftragsmenge);
        }

        private void _UebernehmeOrdcWerteInAuftragsmengeEin(Ordc ordc, Auftragsmenge auftragsmenge)
        {
            auftragsmenge.EkBrutto = ordc.ordc_ek_brutto ?? auftragsmenge.EkBrutto;
            auftragsmenge.EkNetto = ordc.ordc_ek_netto ?? auftragsmenge.EkNetto;
            auftragsmenge.EkLief = ordc.ordc_ek_lief ?? auftragsmenge.EkLief;
            auftragsmenge.VkSollBrutto = ordc.ordc_vk_soll ?? auftragsmenge.VkSollBrutto;
        }

        private Auftragsposition _ErmittleAuftragspositionFuer(Ordc ordc)
        {
            // Positions are matched on KeyFili and LfdNr; the first match wins, and when nothing
            // matches the caller skips the record.
            return _Auftragszustand.Auftragspositionen.FirstOrDefault(x => x.KeyFili == ordc.ordc_key_fili && x.LfdNr == ordc.ordc_lfd_nr);
        }

        private Auftragsmenge _ErmittleAuftragsmenge(Ordc ordc, Auftragsposition auftragsposition)
        {
            return auftragsposition.Auftragsmengen.FirstOrDefault(x => x.PosRef == ordc.ordc_pos_ref);
        }

        /// <summary>
        /// True only when every price field is null or every one is zero. A mix such as VK 0 with
        /// EK null returns false, and then each null price keeps its stored value while a zero
        /// price replaces it.
        /// </summary>
        private bool _GibtEsKeinePreiseInOrdc(Ordc ordc)
        {
            return ordc.ordc_vk_soll == null && ordc.ordc_ek_brutto == null && ordc.ordc_ek_lief == null && ordc.ordc_ek_netto == null && ordc.ordc_vk_soll == null ||
                    ordc.ordc_vk_soll == 0 && ordc.ordc_ek_brutto == 0 && ordc.ordc_ek_lief == 0 && ordc.ordc_ek_netto == 0 && ordc.ordc_vk_soll == 0;
        }

        private bool _IstDiePosRefKleinerGleichNull(Ordc ordc)
        {
            return ordc.ordc_pos_ref <= 0;
        }

        #endregion
    }
}
