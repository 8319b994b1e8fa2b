/*
 * Fills the Grunddaten part of an Artikel from one imported article record, and creates the
 * Grunddaten with defaults if none exist. Wandle copies its arguments into instance fields and
 * then runs lookup and copy steps in a fixed order against the injected services. It returns at
 * the first step whose FehlerObjekt reports an error, and values written by earlier steps stay on
 * the article. The size-range step reads the product group written just before it, so those two
 * steps must keep their order. The article-number manager is created on the first call that needs
 * it and is kept for later calls.
 */
namespace Implementationen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend;
    using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
    using ElvoNex.Implementationen.Artikelverwaltung;
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Extensions;

    public class StandardArtikelWandlerAgru : IStandardArtikelWandler
    {
        /// <summary>
        /// Written to agru_risiko only when Wandle has to create a new Grunddaten object.
        /// </summary>
        private const string _Risiko = "3";
        private readonly IGebeService _GebeService;
        private readonly ILiefService _LiefService;
        private readonly ITrmkService _TrmkService;
        private readonly IStandardGroessengangErmittler _StandardGroessengangErmittler;
        private readonly IStandardWarengruppeErmittler _StandardWarengruppeErmittler;
        private readonly IArtikelnummerVerwalterErzeuger _ArtikelnummerVerwalterErzeuger;
        /// <summary>
        /// Stays null until the first article-number step. It is then created from that call's
        /// ServerParameter and reused by later Wandle calls on this instance.
        /// </summary>
        private IArtikelnummerVerwalter _ArtikelnummerVerwalter;

        /// <summary>
        /// These four fields hold the current call's inputs. Every private step reads them, so they
        /// are valid only after _UebernehmeParameter has run.
        /// </summary>
        private ServerParameter _ServerParameter;
        private Impa _Artikeldaten;
        private IList<string> _Groessen;
        private Artikel _Artikel;
        private readonly IOptiService _OptiService;

        /// <summary>
        /// Builds a concrete implementation of every dependency and passes them to the injecting
        /// constructor.
        /// </summary>
        public StandardArtikelWandlerAgru()
            : this(new GebeImplementation(), new LiefImplementation(), new TrmkImplementation(), new StandardGroessengangErmittler(), new StandardWarengruppeErmittler(), new ArtikelnummerVerwalterErzeuger(), new OptiImplementation())
        { }

        /// <summary>
        /// Clock used for agru_anlagedatum; code in the same assembly can replace it to fix the
        /// creation date.
        /// </summary>
        internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;

        public StandardArtikelWandlerAgru(IGebeService gebeService, ILiefService liefService, ITrmkService trmkService, IStandardGroessengangErmittler standardGroessengangErmittler, IStandardWarengruppeErmittler standardWarengruppeErmittler, IArtikelnummerVerwalterErzeuger artikelnummerVerwalterErzeuger, IOptiService optiService)
        {
            _GebeService = gebeService;
            _LiefService = liefService;
            _TrmkService = trmkService;
            _StandardGroessengangErmittler = standardGroessengangErmittler;
            _StandardWarengruppeErmittler = standardWarengruppeErmittler;
            _ArtikelnummerVerwalterErzeuger = artikelnummerVerwalterErzeuger;
            _OptiService = optiService;
        }

        /// <summary>
        /// Returns the first failing step's FehlerObjekt, or a parameterless FehlerObjekt once all
        /// steps have run. Missing inputs throw ArgumentNullException before anything is written.
        /// </summary>
        public FehlerObjekt Wandle(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            _UebernehmeParameter(serverParameter, importArtikel, artikel);

            // Existing Grunddaten are kept, so risk, creation date and the display flag are set
            // only on new records. Every later step writes into this object, so it must exist
            // first.
            if (_Artikel.Grunddaten == null)
            {
                _Artikel.Grunddaten = new Agru
                {
                    agru_risiko = _Risiko,
                    agru_anlagedatum = _AktuellesDatum(),
                    agru_schaufensterartikel = true,
                    Status = ElementStatus.Unveraendert
                };
            }

            // The article status is set to Unveraendert on every call, including calls that fail
            // later.
            _Artikel.Status = ElementStatus.Unveraendert;

            var fehler = _ErmittleGeschaeftsbereich();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            fehler = _ErmittleHersteller();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            // The Handelsmarke and model steps cannot fail, so their results are not checked.
            _ErmittleHandelsmarke();

            _TrageModellEin();

            // Must run before _ErmittleGroessengang, which passes agru_warengrp to the size-range
            // lookup.
            fehler = _ErmittleWarengruppe();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            fehler = _ErmittleGroessengang();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            fehler = _TrageSaisonEin();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            fehler = _TrageMwkzEin();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            fehler = _TrageArtikelNummerEin();
            if (fehler.HatFehler())
            {
                return fehler;
            }

            return new FehlerObjekt();
        }

        private FehlerObjekt _ErmittleGeschaeftsbereich()
        {
            // Only the first Geschaeftsbereich returned is used; an empty result is reported as an
            // error.
            var gebe = _GebeService.HoleAlle(_ServerParameter).FirstOrDefault();
            if (gebe == null)
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("Geschäftsbereich konnte nicht ermittelt werden."), null);
            }
            _Artikel.Grunddaten.agru_key_gebe = gebe.gebe_key_gebe;
            return new FehlerObjekt();
        }

        private FehlerObjekt _ErmittleHersteller()
        {
            // The manufacturer is looked up by the import's GLN. The first match supplies both the
            // supplier key and the manufacturer key.
            var lief = _LiefService.HoleFuerIln(_ServerParameter, _Artikeldaten.impa_gln_hersteller).FirstOrDefault();
            if (lief == null)
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("Hersteller konnte nicht ermittelt werden."), null);
            }
            _Artikel.Grunddaten.agru_key_lief = lief.lief_key_lief;
            _Artikel.Grunddaten.agru_key_herst = lief.lief_key_lief;
            return new FehlerObjekt();
        }

        private void _ErmittleHandelsmarke()
        {
            var trmk = _TrmkService.HoleHandelsmarke(_ServerParameter, _Artikeldaten.impa_trademark_bez, _Artikeldaten.impa_trademark);
            // A missing trademark is not an error; agru_trademark keeps whatever value it already
            // had.
            if (trmk == null)
            {
                return;
            }
            _Artikel.Grunddaten.agru_trademark = trmk.trmk_trademark;
        }

        private void _TrageModellEin()
        {
            // The model text goes through KuerzeAuf with a limit of 30 before it is stored in
            // agru_libez.
            _Artikel.Grunddaten.agru_libez = _Artikeldaten.impa_libez.KuerzeAuf(30);
        }

        private FehlerObjekt _ErmittleGroessengang()
        {
            // The imported sizes and the product group set by _ErmittleWarengruppe decide the size
            // range; a null or empty result counts as not found.
            var gg = _StandardGroessengangErmittler.Ermittle(_ServerParameter, _Groessen, _Artikel.Grunddaten.agru_warengrp);
            if (string.IsNullOrEmpty(gg))
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("Groessengang konnte nicht ermittelt werden."), null);
            }

            _Artikel.Grunddaten.agru_gg = gg;
            return new FehlerObjekt();
        }

        private FehlerObjekt _TrageSaisonEin()
        {
            if (_Artikeldaten.impa_key_saison == null)
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("Saison konnte nicht ermittelt werden."), null);
            }
            // The nullable saison key is cast to int, and agru_jzkz is copied alongside it without
            // a check.
            _Artikel.Grunddaten.agru_key_saison = (int)_Artikeldaten.impa_key_saison.Value;
            _Artikel.Grunddaten.agru_jzkz = _Artikeldaten.impa_jzkz;
            return new FehlerObjekt();
        }

        private FehlerObjekt _ErmittleWarengruppe()
        {
            var warengruppe = _StandardWarengruppeErmittler.Ermittle(_ServerParameter, _Artikeldaten.impa_warengrp, _Artikeldaten.impa_warengrp_bez);
            if (warengruppe == null)
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("Warengruppe konnte nicht ermittelt werden."), null);
            }
            _Artikel.Grunddaten.agru_warengrp = warengruppe.wgru_warengrp;
            return new FehlerObjekt();
        }

        private FehlerObjekt _TrageMwkzEin()
        {
            if (_Artikeldaten.impa_key_mwkz == null)
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("KeyMwkz konnte nicht ermittelt werden."), null);
            }
            _Artikel.Grunddaten.agru_key_mwkz = _Artikeldaten.impa_key_mwkz.Value;
            return new FehlerObjekt();
        }

        private FehlerObjekt _TrageArtikelNummerEin()
        {
            // The manager is created only once per instance, on the first article-number step.
            if (_ArtikelnummerVerwalter == null)
            {
                _ErstelleArtikelnummerVerwalter();
            }

            // This second null check catches a factory that returned null, so the caller gets an
            // error message instead of a NullReferenceException.
            if (_ArtikelnummerVerwalter == null)
            {
                return new FehlerObjekt(_ErstelleFehlermeldungFuer("ArtikelnummerVerwalter konnte nicht erzeugt werden."), null);
            }

            // Option 516 is read with false as its default and passed to the manager as impmahu.
            bool impmahu = _OptiService.HoleBoolWertMitDefault(_ServerParameter, 516, false);

            _ArtikelnummerVerwalter.SetzeArtikelnummerIn(_ServerParameter, _Artikel, impmahu);
            
            return new FehlerObjekt();
        }

        private void _ErstelleArtikelnummerVerwalter()
        {
            _ArtikelnummerVerwalter = _ArtikelnummerVerwalterErzeuger.Erzeuge(_ServerParameter);
        }

        private string _ErstelleFehlermeldungFuer(string meldung)
        {
            // Every message carries the class name plus the import keys, GLN, order number and
            // model, so the failing record can be found. For example: "StandardArtikelWandlerAgru:
            // Saison konnte nicht ermittelt werden. KeyImpk 7 KeyImpa 12 …".
            return $"StandardArtikelWandlerAgru: {meldung}" + $" KeyImpk {_Artikeldaten.impa_key_impk} KeyImpa {_Artikeldaten.impa_key_impa} GlnHersteller {_Artikeldaten.impa_gln_hersteller} BestellNr {_Artikeldaten.impa_lianr} Modell {_Artikeldaten.impa_libez}";
        }

        private void _UebernehmeParameter(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            // A missing Artikeldaten or Groessen is also reported under the importArtikel
            // parameter name.
            if (importArtikel == null || importArtikel.Artikeldaten == null || importArtikel.Groessen == null)
            {
                throw new ArgumentNullException("importArtikel");
            }

            if (artikel == null)
            {
                throw new ArgumentNullException("artikel");
            }

            _ServerParameter = serverParameter;
            _Artikeldaten = importArtikel.Artikeldaten;
            // The sizes are projected to their impg_groesse strings and copied into a new list for
            // this call.
            _Groessen = importArtikel.Groessen.Select(x => x.impg_groesse).ToList();
            _Artikel = artikel;
        }
    }
}
