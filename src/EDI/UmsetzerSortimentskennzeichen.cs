/*
 * Resolves the single property of an article to an assortment code record and stores that record's
 * key on the article. In checks the article and the property list and clears the cached record. It
 * returns without changes when the property Id is empty. Otherwise it searches the Stkz table for
 * a record whose stkz_stkz equals the Id, creates and saves one when none exists, and copies
 * stkz_key_stkz into attr_key_stkz. The private methods share _Artikel and _Stkz, so they depend
 * on this order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerSortimentskennzeichen : UmsetzerBasis<Artikel>
    {
        private readonly IStkzService _StkzService;
        private Artikel _Artikel;
        /// <summary>
        /// Record found or created during the current In call; it stays null until the lookup or
        /// creation sets it.
        /// </summary>
        private Stkz _Stkz;

        public UmsetzerSortimentskennzeichen()
            : this(new StkzImplementation())
        {
        }

        public UmsetzerSortimentskennzeichen(IStkzService stkzService)
        {
            _StkzService = stkzService;
        }

        public override void In(Artikel artikel)
        {
            _BereiteDieUmsetzungVor(artikel);
            // An empty or null Id leaves the article untouched; no lookup or creation happens.
            if (_EigenschaftIstUngueltig()) return;

            _ErmittleSortimentskennzeichen();
            _TrageSortimentskennzeichenBeimArtikelEin();
        }

        private void _BereiteDieUmsetzungVor(Artikel artikel)
        {
            _PruefeArtikel(artikel);
            _PruefeGesetzteEigenschaften();
            _SetzeAusgangszustand();
        }

        private void _PruefeArtikel(Artikel artikel)
        {
            if (artikel == null)
            {
                throw new ArgumentNullException("artikel");
            }

            _Artikel = artikel;
        }

        private void _PruefeGesetzteEigenschaften()
        {
            // Count is tested first, so an empty list is reported with this message instead of
            // failing on the index.
            if (_Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
            {
                throw new InvalidDataException("Eigenschaft nicht gefunden");
            }

            if (_Eigenschaften.Count > 1)
            {
                throw new InvalidDataException("Es wird nur eine Eigenschaft erwartet");
            }
        }

        private bool _EigenschaftIstUngueltig()
        {
            return String.IsNullOrEmpty(_Eigenschaften[0].Id);
        }

        private void _SetzeAusgangszustand()
        {
            _Stkz = null;
        }

        private void _ErmittleSortimentskennzeichen()
        {
            _SucheSortimentskennzeichenInDatenbank();
            if (_WurdeEinSortimentskennzeichenGefunden()) return;

            _LegeNeuesSortimentskennzeichenAn();
        }

        private void _SucheSortimentskennzeichenInDatenbank()
        {
            // A null result or an empty sequence leaves _Stkz null, which leads to creation; with
            // several matches the first is used.
            var sortimentskennnzeichenDempfer = _StkzService.HoleAlleFuerFilter(ServerParameter, _ErstelleFilterkriterien());
            if (sortimentskennnzeichenDempfer != null && sortimentskennnzeichenDempfer.Any())
            {
                _Stkz = sortimentskennnzeichenDempfer.FirstOrDefault();
            }
        }

        private List<Filterkriterium> _ErstelleFilterkriterien()
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.Vergleich,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "stkz_stkz",
                    Wert = _Eigenschaften[0].Id
                }
            };
        }

        private bool _WurdeEinSortimentskennzeichenGefunden()
        {
            return _Stkz != null;
        }

        private void _TrageSortimentskennzeichenBeimArtikelEin()
        {
            if(_Stkz == null || _Stkz.stkz_stkz == null)
            {
                // Reached after lookup or creation, so it only fires if the record or its code is
                // still null.
                throw new InvalidDataException("UmsetzerSortimentskennzeichen - Es konnte kein Sortimentskennzeichen ermittelt werden für: " + _Eigenschaften[0].Id);
            }

            _Artikel.Attribute.attr_key_stkz = _Stkz.stkz_key_stkz;
        }

        private void _LegeNeuesSortimentskennzeichenAn()
        {
            // Codes longer than six characters are rejected before anything is created: "SOMMER24"
            // (8 characters) throws, while "ABC" is created with both code and designation set to
            // "ABC".
            if (_Eigenschaften[0].Id.Length > 6)
            {
                throw new InvalidDataException(string.Format("UmsetzerSortimentskennzeichen - Das Sortimentskennzeichen: '{0}' konnte nicht gespeichert werden, da es länger als 6 Zeichen ist.", _Eigenschaften[0].Id));
            }

            _Stkz = _StkzService.ErstelleNeuesElement(ServerParameter);
            _Stkz.stkz_stkz = _Eigenschaften[0].Id;
            _Stkz.stkz_bez = _Eigenschaften[0].Id;

            // Saved here, before its key is read in _TrageSortimentskennzeichenBeimArtikelEin.
            _StkzService.Speichere(ServerParameter, _Stkz);
        }

    }
}
