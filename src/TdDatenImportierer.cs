/*
 * Turns the parsed header, articles and models of one import file into Impk, Impa and Impg records
 * and passes them to the storage service together. Initialisiere must run first: it sets the
 * server parameter, clears the lists, and loads the home currency and VAT data that later steps
 * read. For each article, models are grouped by colour. Each colour yields one Impa and one Impg
 * per model, linked by running keys held in fields. UebernehmeKopfdatenAus and Speichere follow
 * once the whole file has been read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    /// <summary>
    /// Collects one header, its articles and their sizes from a single import file and hands them
    /// to the import storage in one call. Initialisiere clears the article and size lists, so each
    /// file stores only its own articles.
    /// </summary>
    public class TdDatenImportierer : ITdDatenImportierer
    {
        /// <summary>
        /// Header record built from the file header; it stays null until UebernehmeKopfdatenAus has
        /// built one.
        /// </summary>
        private GlobaleDefinitionen.Impk _Kopf;
        /// <summary>
        /// Running key of the last created article record; each Impg copies it to link to its
        /// article.
        /// </summary>
        private int _ArtikelKey;
        /// <summary>
        /// Running size number within the current article record; it restarts at 0 for each colour
        /// group.
        /// </summary>
        private int _GroessenKey;

        protected readonly List<GlobaleDefinitionen.Impg> _GroessenListe;
        protected readonly List<GlobaleDefinitionen.Impa> _ArtikelListe;

        private readonly IImportArtikelImplementation _ImportArtikelImplementation;
        private readonly ITdSaisonErmittler _SaisonErmittler;
        private readonly IErmittlerHauswaehrung _ErmittlerHauswaehrung;
        private readonly GlobaleDefinitionen.IMwstService _MwstService;

        private GlobaleDefinitionen.ServerParameter _ServerParameter;
        /// <summary>
        /// Home currency loaded by Initialisiere; it stands in for an article's buy or sell
        /// currency when the article gives none.
        /// </summary>
        private string _Hauswaehrung;
        private string _EkWaehrung;
        private string _VkWaehrung;
        /// <summary>
        /// Colour values of the current colour group, set before each Impa is built.
        /// </summary>
        private string _FarbNummer;
        private string _FarbBezeichnung;
        /// <summary>
        /// VAT rate and code key from the last successful lookup. An article whose VAT type has no
        /// entry keeps the values set before it.
        /// </summary>
        private decimal _ImpaMwstSatz;
        private short _ImpaKeyMwkz;
        private System.Collections.ObjectModel.ObservableCollection<Mwst> _MwstDaten;

        public TdDatenImportierer()
            : this(new ImportArtikelImplementation(), new TdSaisonErmittler(), new ErmittlerHauswaehrung(),
                new MwstImplementation())
        {
        }

        public TdDatenImportierer(IImportArtikelImplementation importArtikelImplementation,
            ITdSaisonErmittler saisonErmittler, IErmittlerHauswaehrung ermittlerHauswaehrung,
            GlobaleDefinitionen.IMwstService mwstService)
        {
            _ImportArtikelImplementation = importArtikelImplementation;
            _SaisonErmittler = saisonErmittler;
            _ErmittlerHauswaehrung = ermittlerHauswaehrung;
            _MwstService = mwstService;

            _ArtikelListe = new List<Impa>();
            _GroessenListe = new List<Impg>();
        }

        public void Initialisiere(GlobaleDefinitionen.ServerParameter serverParameter)
        {
            _ServerParameter = serverParameter;
            _ArtikelListe.Clear();
            _GroessenListe.Clear();
            _HoleHauswaehrung();
            _ErmittleMwstDaten();
        }

        private void _HoleHauswaehrung()
        {
            _Hauswaehrung = _ErmittlerHauswaehrung.ErmittleHauswaehrungFuer(_ServerParameter);

            // A missing home currency is only logged and the import continues. Articles without
            // their own currency then get this same empty value.
            if (!string.IsNullOrEmpty(_Hauswaehrung))
            {
                return;
            }

            LogSchreiber.SchreibeLogEintrag(LogLevel.Info,
                "Hauswaehrung konnte nicht ermittelt werden.",
                _ServerParameter.UserId, "IPOS");
        }

        private void _ErmittleMwstDaten()
        {
            _MwstDaten = _MwstService.HoleFuerMandant(_ServerParameter);

            // An empty VAT list is only logged; _ErmittleWerteAusMwst then finds no entry to take
            // values from.
            if (_MwstDaten.Any())
            {
                return;
            }

            LogSchreiber.SchreibeLogEintrag(LogLevel.Info,
                "Mwst Daten konnten nicht ermittelt werden.",
                _ServerParameter.UserId, "IPOS");
        }

        public void UebernehmeKopfdatenAus(TdKopf kopf, string fullName)
        {
            // A null header leaves _Kopf unchanged.
            if (kopf == null)
            {
                return;
            }

            // This runs after all articles of the file have been collected (see
            // TdImportierer.SpeichereImportdaten). Resetting here makes the next file number its
            // articles from 1 again.
            _ArtikelKey = 0;

            _Kopf = new GlobaleDefinitionen.Impk
            {
                impk_mandant = _ServerParameter.Mandant,
                impk_key_impk = 0,
                impk_format = "TextData",
                impk_dateiname = Path.GetFileName(fullName),
                impk_ersteller = kopf.AbsenderId,
                impk_empfaenger = kopf.EmpfaengerId,
                impk_erstelldatum = _ErmittleDatumAus(kopf.DokumentDatum),
                impk_nachrichtenid = _ImpkNachrichtenid(kopf.DokumentId),
                impk_nachrichtennr = kopf.DokumentNummer,
                impk_status = 0,
                impk_editor = _ServerParameter.Editor,
                impk_editdat = DatumsBereitsteller.Jetzt(),
                Status = ElementStatus.Neu
            };
        }

        public void UebernehmeArtikeldatenAus(TdArtikel artikel, IList<TdModell> modelle)
        {
            // No records are produced for an article without models, nor for a null article.
            if (modelle == null || !modelle.Any())
            {
                return;
            }

            if (artikel == null)
            {
                return;
            }

            // Example: models in colours A, A and B give the groups A (two models) and B (one
            // model). That yields two Impa records and three Impg records, in first-seen colour
            // order.
            var farbenListe = modelle.Select(x => x.FarbNummer).Distinct();
            foreach (var farbe in farbenListe)
            {
                var groessen = modelle.Where(x => x.FarbNummer == farbe);
                _ErweitereArtikelUndGroessenListenAus(artikel, groessen);
            }
        }

        private void _ErweitereArtikelUndGroessenListenAus(TdArtikel artikel, IEnumerable<TdModell> groessen)
        {
            // Order matters here. The article record must be created first, because its sizes take
            // impg_key_impa from the _ArtikelKey that this step increments.
            _ErzeugeArtikelUndFuegeInDieListeEin(artikel, groessen);
            _ErzeugeGroessenUndFuegeInDieListeEin(artikel, groessen);
        }

        private void _ErzeugeArtikelUndFuegeInDieListeEin(TdArtikel artikel, IEnumerable<TdModell> groessen)
        {
            // Colour, season and VAT values are worked out before the record is built, since the
            // initialiser reads them from fields.
            _ErmittleFarbWerte(groessen);
            var saison = _SaisonErmittler.ErmittleAus(_ServerParameter, artikel.AtSaison);
            var mwstTyp = _ErmittleMwStTyp(artikel.AtMwStStatus);
            _ErmittleWerteAusMwst(mwstTyp);

            var impaArtikel = new Impa
            {
                impa_mandant = _ServerParameter.Mandant,
                impa_key_impk = 0,
                impa_key_impa = ++_ArtikelKey,
                impa_aktion = artikel.DocFunktion,
                impa_gln_hersteller = artikel.AtLieferantIln,
                impa_warengrp = artikel.AtGruppe,
                impa_warengrp_bez = artikel.AtGruppeBez,
                impa_lianr = artikel.AtBestellNr,
                impa_libez = artikel.AtBezeichnung.KuerzeAuf(50),
                impa_farbe = _FarbNummer,
                impa_farbe_bez = _FarbBezeichnung,
                impa_key_saison = saison.sais_key_saison,
                impa_sais_bez = saison.sais_bez,
                impa_jzkz = saison.sais_jzkz,
                impa_trademark = artikel.AtMarke,
                impa_trademark_bez = artikel.AtMarkeBez,
                impa_mwst_typ = mwstTyp,
                impa_mwst_satz = _ImpaMwstSatz,
                impa_key_mwkz = _ImpaKeyMwkz,
                impa_beschreibung = artikel.AtBeschreibungDe.KuerzeAuf(50),
                impa_onlineshop_beschreibung = "",
                impa_status = 0,
                impa_editor = _ServerParameter.Editor,
                impa_editdat = DatumsBereitsteller.Jetzt(),
                Status = ElementStatus.Neu
            };

            _ArtikelListe.Add(impaArtikel);
        }

        private void _ErmittleFarbWerte(IEnumerable<TdModell> groessen)
        {
            // First() has a model to return here, because each group holds at least the model its
            // colour was taken from. Only the colour name of the group's first model is used.
            var tdModell = groessen.First();
            _FarbNummer = tdModell.FarbNummer;
            _FarbBezeichnung = tdModell.FarbBezeichnung;
        }

        /// <summary>
        /// Status 2 maps to type 2; 0, 1 and every other value map to type 1.
        /// </summary>
        private short _ErmittleMwStTyp(short atMwStStatus)
        {
            switch (atMwStStatus)
            {
                case 0:
                case 1:
                    return 1;
                case 2:
                    return 2;
                default:
                    return 1;
            }
        }

        private void _ErmittleWerteAusMwst(short mwkzTyp)
        {
            // The first VAT entry of the matching type wins; with no match, both fields keep their
            // earlier values.
            var mwkz = _MwstDaten.FirstOrDefault(x => x.mwkz_mwst_typ == mwkzTyp);
            if (mwkz == null)
            {
                return;
            }

            _ImpaKeyMwkz = mwkz.mwst_key_mwkz;
            _ImpaMwstSatz = mwkz.mwst_proz;
        }

        private void _ErzeugeGroessenUndFuegeInDieListeEin(TdArtikel artikel, IEnumerable<TdModell> groessen)
        {
            _ErmittleWaehrung(artikel);
            // Sizes are numbered 1, 2, … within each colour group. As (article key, size key),
            // colours A (two models) and B (one model) give (1,1), (1,2) and (2,1).
            _GroessenKey = 0;

            foreach (var groesse in groessen)
            {
                _ErzeugeNeueGroesseUndErweitereListe(groesse);
            }
        }

        private void _ErmittleWaehrung(TdArtikel artikel)
        {
            // A null or empty currency falls back to the home currency; both exchange rates are
            // fixed at 1 below.
            _EkWaehrung = string.IsNullOrEmpty(artikel.AtWaehrungEk) ? _Hauswaehrung : artikel.AtWaehrungEk;
            _VkWaehrung = string.IsNullOrEmpty(artikel.AtWaehrungVk) ? _Hauswaehrung : artikel.AtWaehrungVk;
        }

        private void _ErzeugeNeueGroesseUndErweitereListe(TdModell groesse)
        {
            var impgModell = new Impg
            {
                impg_mandant = _ServerParameter.Mandant,
                impg_key_impk = 0,
                impg_key_impa = _ArtikelKey,
                impg_key_impg = ++_GroessenKey,
                impg_ean = groesse.HerstEan,
                impg_groesse = groesse.Groesse,
                impg_ek_waehrung = _EkWaehrung,
                impg_ek_kurs = 1,
                impg_vk_waehrung = _VkWaehrung,
                impg_vk_kurs = 1,
                impg_ek_netto = _ErmittleDezimalWertAus(groesse.PreisEk),
                impg_vk_soll = _ErmittleDezimalWertAus(groesse.PreisVk1),
                impg_vk_mond = _ErmittleDezimalWertAus(groesse.PreisVKempf),
                impg_status = 0,
                impg_editor = _ServerParameter.Editor,
                impg_editdat = DatumsBereitsteller.Jetzt(),
                Status = ElementStatus.Neu
            };

            _GroessenListe.Add(impgModell);
        }

        public void Speichere()
        {
            // Header, articles and sizes go to storage in a single call. An error result is only
            // logged at Info level and is not passed on.
            var fehler = _ImportArtikelImplementation.Speichere(_ServerParameter, _Kopf, _ArtikelListe, _GroessenListe);
            if (fehler == null || !fehler.HatFehler())
            {
                return;
            }

            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, fehler.ToString(), _ServerParameter.UserId, "IPOS");
        }

        private DateTime _ErmittleDatumAus(string value)
        {
            // Only an exact yyyyMMdd string is accepted. Anything else, including null or empty,
            // yields the current time from DatumsBereitsteller.
            if (!DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime datum))
            {
                return DatumsBereitsteller.Jetzt();
            }

            return datum;
        }

        private decimal _ErmittleDezimalWertAus(string value)
        {
            // Prices arrive in hundredths, so "1999" becomes 19.99. Text that does not parse under
            // the current culture, including null, becomes 0.
            if (!decimal.TryParse(value, out decimal lDezimal))
            {
                return 0;
            }

            return lDezimal / 100;
        }

        /// <summary>
        /// A missing (null or empty) document id is mapped to 0; a non-numeric one makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private int _ImpkNachrichtenid(string dokumentId)
        {
            return !string.IsNullOrEmpty(dokumentId) ? Convert.ToInt32(dokumentId) : 0;
        }
    }
}
