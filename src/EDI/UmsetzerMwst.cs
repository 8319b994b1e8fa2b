/*
 * Resolves a VAT code key for the article from the first EDI property's Bezeichnung, read as a VAT
 * type. After checking the article and the property list, it tries three sources in order. First
 * come VAT codes whose mwkz_mwst_typ equals that text, then the VAT key on the article's commodity
 * group, then the client-level VAT entry for that type. Of the entries collected, the one with the
 * highest type is written into agru_key_mwkz. If nothing was found, the article keeps its previous
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerMwst : UmsetzerBasis<Artikel>
    {
        //------------------------------------------------------------------------
        // Felder
        //------------------------------------------------------------------------
        private Artikel _Artikel;

        /// <summary>
        /// The first constructor creates all three services; the single-service constructor creates
        /// the group service and the VAT service itself.
        /// </summary>
        private readonly IMwkzService _MwkzService;
        private readonly MwstImplementation _MwstImplementation;
        private readonly IWgruService _WgruService;
        private IList<Mwkz> _MwkzListe;
        private IList<Wgru> _WgruListe;

        private Mwkz _Mwkz;
        private Mwst _Mwst;
        
        public UmsetzerMwst()
        {
            _MwkzService = new MwkzImplementation();
            _WgruService = new WgruImplementation();
            _MwstImplementation = new MwstImplementation();
        }

        public UmsetzerMwst(IMwkzService mwkzService)
        {
            _MwkzService = mwkzService;
            _WgruService = new WgruImplementation();
            _MwstImplementation = new MwstImplementation();
        }

        public UmsetzerMwst(IMwkzService mwkzService, IWgruService wgruService, MwstImplementation mwstImplementation)
        {
            _MwkzService = mwkzService;
            _WgruService = wgruService;
            _MwstImplementation = mwstImplementation;
        }

        public override void In(Artikel artikel)
        {
            _Artikel = artikel;
            _PruefeArgumente();
            _SetzeMwstUm(artikel);
        }

        private void _SetzeMwstUm(Artikel artikel)
        {
            // The order matters: the lookup fills _MwkzListe before the highest entry is picked
            // and then written.
            _HolleAlleFuerMwstProzent();
            _HoleDenErstenEintrag();
            _SetzeMwkzInDenArtikelgrunddaten(artikel);
        }

        private void _HolleAlleFuerMwstProzent()
        {
            _MwkzListe = _MwkzService.HoleAlleFuerFilter(ServerParameter, _ErstelleFilterkriterienFuerMwKzTyp());

            // Each fallback runs only when the earlier sources produced nothing, so a direct type
            // match is never mixed with group or client entries.
            if (_MwkzListe.Count == 0)
            {
                _HoleMwstKeyAusWarengruppe();
            }

            if (_MwkzListe.Count == 0)
            {
                _HoleMwstFuerMandant();
            }
        }

        private IList<Filterkriterium> _ErstelleFilterkriterienFuerMwKzTyp()
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.Vergleichsfilter,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "mwkz_mwst_typ",
                    Wert = _Eigenschaften[0].Bezeichnung
                }
            };
        }

        /// <summary>
        /// Holt den MwstKey aus der Warengruppe
        /// </summary>
        private void _HoleMwstKeyAusWarengruppe()
        {
            _WgruListe =_WgruService.HoleAlleFuerFilter(ServerParameter, _ErstelleFilterkriterienFuerWgru());
            foreach (var wgru in _WgruListe)
            {
                if (wgru != null)
                {
                    if (wgru.wgru_key_mwkz != null)
                    {
                        // A group's VAT key is stored as both key and type, so when several groups
                        // match, the one with the highest key is chosen later. Groups and keys
                        // that are null are skipped.
                        _MwkzListe.Add(new Mwkz
                        {
                            mwkz_key_mwkz = wgru.wgru_key_mwkz ?? default(short),
                            mwkz_mwst_typ = wgru.wgru_key_mwkz ?? default(short)
});
                    }
                }
            }
        }

        private IList<Filterkriterium> _ErstelleFilterkriterienFuerWgru()
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    // Commodity groups are matched by the article's agru_warengrp, which is why
                    // _Artikel must be set before this fallback runs.
                    Filtertyp = Filtertyp.Vergleichsfilter,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "wgru_warengrp",
                    Wert = _Artikel.Grunddaten.agru_warengrp
                }
            };
        }

        private void _HoleMwstFuerMandant()
        {
            // Convert.ToInt16 throws FormatException for non-numeric text and OverflowException
            // outside -32768..32767. For example, "40000" fails here before the client lookup,
            // while a null text yields 0.
            var mwkzTyp = Convert.ToInt16(_Eigenschaften[0].Bezeichnung);
            _Mwst = _MwstImplementation.HoleFuerMandantUndMwkzTyp(ServerParameter, mwkzTyp);
            if (_Mwst != null)
            {
                _MwkzListe.Add(new Mwkz
                                    {
                                        mwkz_key_mwkz = _Mwst.mwst_key_mwkz, 
                                        mwkz_mwst_typ = mwkzTyp
                                    });
            }
        }

        private void _HoleDenErstenEintrag()
        {
            //Prüfen, ob ein MWKZ-Eintrag gefunden wurde
            if (_MwkzListe == null)
            {
                return;
            }

            // Entries are sorted descending by type, so for types 1 and 2 the type-2 entry is
            // chosen. An empty list yields null.
            _Mwkz = _MwkzListe.OrderByDescending(x => x.mwkz_mwst_typ).FirstOrDefault();
        }

        private void _SetzeMwkzInDenArtikelgrunddaten(Artikel artikel)
        {
            // When no entry was found, the existing agru_key_mwkz stays unchanged rather than
            // being cleared.
            if (_Mwkz == null)
            {
                return;
            }

            //MwSt-Key einsetzen
            artikel.Grunddaten.agru_key_mwkz = _Mwkz.mwkz_key_mwkz;
        }

        /// <summary>
        /// Prueft alle Argumente fuer Nulle
        /// </summary>
        private void _PruefeArgumente()
        {
            _PruefeArtikel();
            _PruefeEingenschaften();
        }

        /// <summary>
        /// Prueft ob der Parameterartikel leer ist, wenn ja wird eine ArgumentNullException geworfen
        /// </summary>
        private void _PruefeArtikel()
        {
            // In stores the article in _Artikel before this check, and the commodity-group filter
            // later reads agru_warengrp from that field.
            if (_Artikel == null)
            {
                throw new ArgumentNullException("Artikel");
            }
        }

        /// <summary>
        /// Prueft ob Parametereigenschaft leer ist, wenn ja wird eine ArgumentNullException geworfen
        /// </summary>
        private void _PruefeEingenschaften()
        {
            // A null property list throws ArgumentNullException before any service is called.
            if (_Eigenschaften == null)
            {
                throw new ArgumentNullException("Eigenschaften");
            }
        }
    }
}
