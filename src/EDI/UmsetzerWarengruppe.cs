/*
 * Sets an imported article's product group from its supplier properties. In sorts the properties
 * into EAS (Aikfnr), FEDAS and SELVIRO (Wgru with an Id) fields and then takes one of two paths.
 * If exact search is on or the supplier turns mapping off, the EAS property is assigned directly.
 * Otherwise _SetzeUm loads the business-area settings and runs either the SELVIRO existence check
 * or the EAS and FEDAS sub-converters, choosing between the sports-dealer and shoe-dealer rules.
 * Each path can later replace the group with the supplier default when the lengths differ. All of
 * this state lives in fields that are overwritten on every In call, so each instance handles one
 * article at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Implementationen.Edifact;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using ElvoNex.Implementationen.Artikelverwaltung;
using Implementationen.EDI.Artikelimport;


namespace Implementationen.EDI
{
    /// <summary>
    /// Maps the supplier classification (EAS, FEDAS or SELVIRO property) of an imported article to
    /// the shop's product group, falling back to the supplier default and recording values that
    /// could not be matched.
    /// </summary>
    public class UmsetzerWarengruppe : UmsetzerStammdatenBasis<Wgru,IWgruService>
    {
        /// <summary>
        /// Both sub-converters keep their result in a Warengruppe property, which is read after
        /// their Wandle… methods have run in _TrageWarengruppeInArtikelEin.
        /// </summary>
        private readonly IUmsetzerWarengruppeEas _UmsetzerWarengruppeEas;
        private readonly IUmsetzerWarengruppeFedas _UmsetzerWarengruppeFedas;
        private readonly IGebeService _GebeService;
        private readonly IFedasService _FedasService;

        /// <summary>
        /// These three fields are filled again by _SetzeEigenschaften on each In call. They stay
        /// null when no matching property exists.
        /// </summary>
        private Umsetzungseigenschaft _FedasEigenschaft;
        private Umsetzungseigenschaft _EasEigenschaft;
        private Umsetzungseigenschaft _SelviroEigenschaft;
        private Gebe _Gebe;
        /// <summary>
        /// Holds the SELVIRO result only. It starts empty and is overwritten only by
        /// _ErmittleWarengruppeFuerSelviro.
        /// </summary>
        private string _Warengruppe;

        public UmsetzerWarengruppe()
            : this(new UmsetzerWarengruppeEas(), new UmsetzerWarengruppeFedas(), new GebeImplementation(), new WgruImplementation(), new FedasImplementation())
        {
        }

        public UmsetzerWarengruppe(IUmsetzerWarengruppeEas umsetzerWarengruppeEas, IUmsetzerWarengruppeFedas umsetzerWarengruppeFedas, IGebeService gebeService, IWgruService wgruService, IFedasService fedasService) : base(wgruService)
        {
            _UmsetzerWarengruppeEas = umsetzerWarengruppeEas;
            _UmsetzerWarengruppeFedas = umsetzerWarengruppeFedas;
            _GebeService = gebeService;
            _FedasService = fedasService;
            _Warengruppe = string.Empty;
        }


        /// <summary>
        /// Order matters: the supplier properties must be split into EAS, FEDAS and SELVIRO before
        /// the current property is determined, because both branches below read those fields.
        /// </summary>
        public override void In(Artikel artikel)
        {
            _Uebernehme(artikel);
            _SetzeEigenschaften();
            _AktuelleEigenschaft = _ErmittleAktuelleEigenschaft();
            // Exact search or a supplier setting that disables product group mapping takes the
            // direct assignment path; otherwise the full EAS/FEDAS/SELVIRO mapping runs.
            if (_IstExakteSucheAktiviert() || _IstKeineWgruUmsetzungGesetzt())
                _OrdneWarengruppeZu();
            else
                _SetzeUm();
        }
        
        protected override bool _OriginalEigenschaftInAgruMemo()
        {
            // The settings come from the first present property in the order EAS, FEDAS, SELVIRO.
            var eigenschaft = _EasEigenschaft ?? _FedasEigenschaft ?? _SelviroEigenschaft;
            return eigenschaft.Lieferanteneinstellungen.lein_bemerkungsfeld;
        }

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            // Blank values are skipped, so no empty entries are recorded under the product-group
            // label.
            if (string.IsNullOrWhiteSpace(wert))
                return;
            _NichtZugeordneteEigenschaftenMerken(_Resourcen["Warengruppe"], wert);
        }

        private bool _IstKeineWgruUmsetzungGesetzt()
        {
            // This check is null-safe. It is true only when a current property with supplier
            // settings exists and that setting has the no-mapping flag.
            return _AktuelleEigenschaft != null && _AktuelleEigenschaft.Lieferanteneinstellungen != null && _AktuelleEigenschaft.Lieferanteneinstellungen.lein_wgru_keine_umsetzung;
        }

        private void _OrdneWarengruppeZu()
        {
            // On this path the current property is always the EAS property, whatever the base
            // class picked before.
            _SetzeAktuelleEigenschaft();
            if (_AktuelleEigenschaft == null)
            {
                // With no EAS property, the supplier default from the first available property is
                // used.
                _SetzeDefault();
            }
            else
            {
                _OrdneZu();
                _SetzeDefaultWarenGruppeWennZuKurz();
                _UeberpruefeWarengruppe();
            }
            // The FEDAS code and the original-code attributes are written on both branches.
            _SetzeFedasWarengruppe(_FedasEigenschaft);
            _TrageEasUndFedasInAttributEin();

        }


        private void _SetzeDefault()
        {
            // Takes the first non-null property's settings, whatever its type. If all entries are
            // null, the article is left unchanged.
            var eigenschaft = _Eigenschaften.FirstOrDefault(x => x != null);

            if (eigenschaft == null)
                return;

            _Artikel.Grunddaten.agru_warengrp = eigenschaft.Lieferanteneinstellungen.lein_default_wgru;
            // The value recorded as unmatched prefers the EAS text, then the FEDAS text, and only
            // then the text of that first property.
            _NichtZugeordneteEigenschaftenMerken(_EasEigenschaft != null ? _EasEigenschaft.Bezeichnung :
                _FedasEigenschaft != null ? _FedasEigenschaft.Bezeichnung : eigenschaft.Bezeichnung);
        }

        protected override void _SetzeDefaultwert()
        {
            // This method reads the current property's settings, while _SetzeDefault reads those
            // of the first property in the list.
            _Artikel.Grunddaten.agru_warengrp = _AktuelleEigenschaft.Lieferanteneinstellungen.lein_default_wgru;
            // Unlike the method above, this assumes the SELVIRO property is set when neither EAS nor
            // FEDAS is.
            _NichtZugeordneteEigenschaftenMerken(_EasEigenschaft != null ? _EasEigenschaft.Bezeichnung :
                _FedasEigenschaft != null ? _FedasEigenschaft.Bezeichnung : _SelviroEigenschaft.Bezeichnung);
        }

        private void _TrageDefaultWarengruppeEin()
        {
            // The current text is recorded before it is overwritten by the default.
            _NichtZugeordneteEigenschaftenMerken(_AktuelleEigenschaft.Bezeichnung);
            _Artikel.Grunddaten.agru_warengrp = _HoleDefaultWarengruppe();
        }

        protected override string _ErmittleKategorie()
        {
            // This is the category key that the base class uses for this converter.
            return "wgru";
        }


        protected override void _SetzeUm()
        {
            _PruefeDaten();
            // The settings must be loaded before the group is set, because the group logic reads
            // _Gebe.gebe_fedas and _Gebe.gebe_len_wgru.
            _HoleEinstellungen();
            _TrageWarengruppeInArtikelEin();
            // SELVIRO articles carry no EAS or FEDAS text, so the original-code attributes are left
            // untouched for them.
            if (_SelviroEigenschaft == null)
                _TrageEasUndFedasInAttributEin();
            
        }

        protected override void _UebernehmeEigenschaft()
        {
            // The property's Id is used as the group key unchanged.
            _Artikel.Grunddaten.agru_warengrp = _AktuelleEigenschaft.Id;
        }

        protected void _SetzeAktuelleEigenschaft()
        {
            // The same criterion as _EasEigenschaft, so on the direct path the current property is
            // the first EAS property.
            _AktuelleEigenschaft =
                _Eigenschaften.FirstOrDefault(x => x != null && x.Eigenschaft == Artikeleigenschaft.Aikfnr);

        }


        private void _TrageEasUndFedasInAttributEin()
        {
            // The EAS text is cut to 3 characters, and the FEDAS text is stored in full. A missing
            // text stores null, which clears any earlier value.
            _Artikel.Attribute.attr_oeas = _WennKeineEasWarengruppenbezeichnung() ? null : _EasEigenschaft.Bezeichnung.KuerzeAuf(3);
            _Artikel.Attribute.attr_ofedas = _WennKeineFedasWarengruppenbezeichnung() ? null : _FedasEigenschaft.Bezeichnung;
        }

        private bool _WennKeineEasWarengruppenbezeichnung()
        {
            return _EasEigenschaft == null ||
                   string.IsNullOrEmpty(_EasEigenschaft.Bezeichnung);
        }

        private bool _WennKeineFedasWarengruppenbezeichnung()
        {
            return _FedasEigenschaft == null || string.IsNullOrEmpty(_FedasEigenschaft.Bezeichnung);

        }


        private void _PruefeDaten()
        {
            _PruefeArtikel();
            _PruefeEigenschaften();
        }

        private void _PruefeEigenschaften()
        {
            // Only the first entry is checked. For example, a list of [null, FEDAS property]
            // throws even though a FEDAS property is present.
            if (_Eigenschaften == null || _Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
                throw new ArgumentNullException();
        }

        private void _PruefeArtikel()
        {
            if (_Artikel == null)
                throw new ArgumentNullException();
        }

        private void _SetzeEigenschaften()
        {
            // When a type occurs more than once, only its first entry is used.
            _EasEigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.Aikfnr);
            _FedasEigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.Fedas);
            // A SELVIRO property only counts if it carries an Id, because the Id itself is used as
            // the product group.
            _SelviroEigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.Wgru && e.Id != null);
        }

        private void _TrageWarengruppeInArtikelEin()
        {
            // A SELVIRO property takes priority: when it is present, EAS and FEDAS are not looked
            // up at all.
            if (_SelviroEigenschaft != null)
            {
                _ErmittleWarengruppeFuerSelviro();
                _UbernehmeSelviroWarengruppe();
            }
            else
            {
                _ErmittleWarengruppeFuerEas();
                _ErmittleWarengruppeFuerFedas();
                _UbernehmeWarengruppe();
            }
            // This runs after either branch, so any result can still be replaced by the supplier
            // default.
            _SetzeDefaultWarenGruppeWennZuKurz();

        }

        private void _UeberpruefeWarengruppe()
        {
            // A group equal to the supplier default is accepted without looking it up in the group
            // table.
            if (_AktuelleEigenschaft.Lieferanteneinstellungen != null && _Artikel.Grunddaten.agru_warengrp == _AktuelleEigenschaft.Lieferanteneinstellungen.lein_default_wgru)
                return;

            if (_Service.WarengruppeExistiert(ServerParameter, _Artikel.Grunddaten.agru_warengrp))
                return;
            // A group that is not in the table falls back to the first property's supplier
            // default.
            _SetzeDefault();
        }

        private void _SetzeDefaultWarenGruppeWennZuKurz()
        {
            if (_AktuelleEigenschaft == null ||
                _AktuelleEigenschaft.Lieferanteneinstellungen == null ||
                string.IsNullOrEmpty(_AktuelleEigenschaft.Lieferanteneinstellungen.lein_default_wgru))
                return;
            
            // Only the lengths are compared. With a default of "100", the group "12" is replaced
            // by the default, while "999" is kept even though it differs.
            if (_Artikel.Grunddaten.agru_warengrp.Length == _AktuelleEigenschaft.Lieferanteneinstellungen.lein_default_wgru.Length)
                return;
            _SetzeDefaultwert();
        }

        private void _UbernehmeSelviroWarengruppe()
        {
            // A SELVIRO Id that exists is taken. An empty result means the Id was unknown, and the
            // default is used instead.
            if (!string.IsNullOrEmpty(_Warengruppe))
                _Artikel.Grunddaten.agru_warengrp = _Warengruppe;
            else
                _SetzeDefaultwert();
        }


        private void _UbernehmeWarengruppe()
        {
            // An unset gebe_fedas counts as false and leads to the shoe-dealer rules.
            if (_Gebe.gebe_fedas ?? false)
                _UebernehmeWarengruppeFuerSporthaendler();
            else
                _UebernehmeWarengruppeFuerSchuhhaendler();
        }

        private void _UebernehmeWarengruppeFuerSporthaendler()
        {
            // Sports dealers always get the FEDAS code written, when present. The group is then
            // chosen in the order mapped EAS group, mapped FEDAS group, supplier default.
            _SetzeFedasWarengruppe(_FedasEigenschaft);
            _SetzeEasWarengruppeFuerSporthaendler();
        }

        private void _SetzeEasWarengruppeFuerSporthaendler()
        {
            if (_IstEasWarengruppeVorhanden())
            {
                _UebernehmeUmgesetzteEasWarengruppe();
            }
            else if (_IstFedasWarengruppeVorhanden())
            {
                _UebernehmeUmgesetzteFedasWarengruppe();
            }
            else
            {
                _TrageDefaultWarengruppeEin();
            }
        }

        private void _UebernehmeUmgesetzteFedasWarengruppe()
        {
            _Artikel.Grunddaten.agru_warengrp = _UmsetzerWarengruppeFedas.Warengruppe;
        }

        private void _UebernehmeUmgesetzteEasWarengruppe()
        {
            _Artikel.Grunddaten.agru_warengrp = _UmsetzerWarengruppeEas.Warengruppe;
        }

        private void _SetzeFedasWarengruppe(Umsetzungseigenschaft fedasEigenschaft)
        {
            if (fedasEigenschaft == null)
                return;

            string fedas = fedasEigenschaft.Bezeichnung;
            // An invalid FEDAS text is recorded as unmatched and replaced with 599999 before it is
            // stored on the article.
            fedas = _SetzeFedasAufDefaultWennUngueltig(fedas);
            _Artikel.Grunddaten.SetzeFedas(fedas);
        }

        private string _SetzeFedasAufDefaultWennUngueltig(string fedas)
        {
            if (_FedasService.IstFedasGueltig(ServerParameter, fedas) == false)
            {
                _NichtZugeordneteEigenschaftenMerken(fedas);
                fedas = "599999";    
            }
            return fedas;
        }

        private bool _IstFedasWarengruppeVorhanden()
        {
            // Reads the FEDAS converter's result from its most recent call.
            return string.IsNullOrEmpty(_UmsetzerWarengruppeFedas.Warengruppe) == false;
        }

        private void _UebernehmeWarengruppeFuerSchuhhaendler()
        {
            // Shoe dealers prefer the mapped EAS group. The FEDAS group is used only when the
            // supplier allows it, and the default otherwise.
            if(_IstEasWarengruppeVorhanden())
                _UebernehmeUmgesetzteEasWarengruppe();
            else
                _SetzeFedasAufEasUmOderTrageDefaultWarengruppeEin();

        }

        private void _SetzeFedasAufEasUmOderTrageDefaultWarengruppeEin()
        {
            if(_KannFedasAufEasUmgesetztWerden())
                _UebernehmeFedasFuerSchuhhaendler();
            else
                _TrageDefaultWarengruppeEin();
        }

        private void _UebernehmeFedasFuerSchuhhaendler()
        {
            // The FEDAS group is cut to gebe_len_wgru characters. With a length of 4, "12345"
            // becomes "1234". A shorter group such as "12" is kept whole but recorded as
            // unmatched.
            int laenge = _UmsetzerWarengruppeFedas.Warengruppe.Length < _Gebe.gebe_len_wgru ? _UmsetzerWarengruppeFedas.Warengruppe.Length : Convert.ToInt32(_Gebe.gebe_len_wgru);
            if (_UmsetzerWarengruppeFedas.Warengruppe.Length < _Gebe.gebe_len_wgru)
                _NichtZugeordneteEigenschaftenMerken(_UmsetzerWarengruppeFedas.Warengruppe);
            _Artikel.Grunddaten.agru_warengrp = _UmsetzerWarengruppeFedas.Warengruppe.Substring(0, laenge);
        }

        private bool _KannFedasAufEasUmgesetztWerden()
        {
            return _IstUmsetzungFedasAufEasErlaubt() && _IstFedasWarengruppeVorhanden();
        }

        private bool _IstUmsetzungFedasAufEasErlaubt()
        {
            // The permission is read from the EAS property's supplier settings, not from those of
            // the current property.
            return _EasEigenschaft.Lieferanteneinstellungen.lein_mapping_fedas_auf_eas;
        }

        private bool _IstEasWarengruppeVorhanden()
        {
            return string.IsNullOrEmpty(_UmsetzerWarengruppeEas.Warengruppe) == false;
        }

        private string _HoleDefaultWarengruppe()
        {
            // The default group comes from the EAS property's settings and is cut to the business
            // area's group length.
            return _EasEigenschaft.Lieferanteneinstellungen.lein_default_wgru.KuerzeAuf(Convert.ToInt32(_Gebe.gebe_len_wgru));
        }

        private void _ErmittleWarengruppeFuerFedas()
        {
            // The converter runs even without a FEDAS property, with an empty text, so its
            // Warengruppe is always recomputed for this article.
            _UmsetzerWarengruppeFedas.WandleFedasInWarengruppeFuer(ServerParameter, _FedasEigenschaft != null ? _FedasEigenschaft.Bezeichnung : string.Empty);
        }

        private void _ErmittleWarengruppeFuerEas()
        {
            // This dereferences the EAS property, so this branch expects one to be present.
            _UmsetzerWarengruppeEas.WandleEasInWarengruppeFuer(ServerParameter, _EasEigenschaft.Bezeichnung,_Artikel.Grunddaten.agru_key_lief);
        }

        private void _HoleEinstellungen()
        {
            // Only the first business area that matches the key filter is used.
            _Gebe = _GebeService.HoleAlleFuerFilter(ServerParameter, _ErstelleGeschaeftsbereichFilterkriterien()).FirstOrDefault();
        }

        private List<Filterkriterium> _ErstelleGeschaeftsbereichFilterkriterien()
        {
            return new List<Filterkriterium>()
                {
                    new Filterkriterium(){Filtertyp = Filtertyp.And,Operator = Operator.Gleich,Tabellenfeld= "gebe_key_gebe",Wert = 1}
                };
        }

        private void _ErmittleWarengruppeFuerSelviro()
        {
            // The SELVIRO Id is only used when it exists in the group table; otherwise the empty
            // string makes the caller fall back to the default.
            _Warengruppe = _Service.WarengruppeExistiert(ServerParameter, _SelviroEigenschaft.Id) ? _SelviroEigenschaft.Id : string.Empty;
        }
    }
}
