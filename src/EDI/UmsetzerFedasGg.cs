/*
 * Sets an article's size run from exactly one property whose Id is matched against
 * grga_gg_herkunft. In validates the article and the property and clears the cached record. It
 * then searches for a matching size run and, if none is found, asks the generator to create one
 * and searches again. The grga_gg of the run it finds is written into the article's base data. A
 * failed creation, or a run still not found, throws InvalidDataException. _Eigenschaften and
 * ServerParameter come from the base class.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using Implementationen.EDI.Artikelimport;

namespace Implementationen.EDI
{
    public class UmsetzerFedasGg :
        UmsetzerBasis<Artikel>
    {
        private readonly IGrgaService _GrgaService;
        private readonly IFedasGroessengangErzeuger _FedasGroessengangErzeuger;

        /// <summary>
        /// Per-call state: the article being converted and the size run found for it.
        /// </summary>
        private Artikel _Artikel;
        private Grga _Grga;

        public UmsetzerFedasGg() :
            this(new GrgaImplementation(),
                 new FedasGroessengangErzeuger())
        {
        }

        public UmsetzerFedasGg(IGrgaService grgaService,
            IFedasGroessengangErzeuger fedasGroessengangErzeuger)
        {
            _GrgaService = grgaService;
            _FedasGroessengangErzeuger = fedasGroessengangErzeuger;
        }

        public override void In(Artikel artikel)
        {
            _BereiteDieUmsetzungVor(artikel);

            _ErmittleGroessengang();
            _TrageGroessengangBeimArtikelEin();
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
                throw new System.ArgumentNullException("artikel");
            }

            _Artikel = artikel;
        }

        private void _PruefeGesetzteEigenschaften()
        {
            // The count is tested first so that index 0 is never read on an empty list.
            if (_Eigenschaften.Count == 0 ||
                _Eigenschaften[0] == null)
            {
                throw new InvalidDataException("Eigenschaft nicht gefunden");
            }

            if (_Eigenschaften.Count > 1)
            {
                throw new InvalidDataException("Es wird nur eine Eigenschaft erwartet");
            }

            if (string.IsNullOrEmpty(_Eigenschaften[0].Id))
            {
                throw new InvalidDataException("Eigenschaft-Id nicht gefunden");
            }
        }

        private void _SetzeAusgangszustand()
        {
            // Without this reset, a previous call's size run could count as found for the current
            // article.
            _Grga = null;
        }

        private void _ErmittleGroessengang()
        {
            _SucheDenGroessengangInDerDatenbank();

            if (_WurdeEinGroessengangGefunden())
            {
                return;
            }

            _LegeDenNeuenGroessengangAn();
            // A second search picks up the newly created run; if it still finds nothing, _Grga
            // stays null and the entry step throws.
            _SucheDenGroessengangInDerDatenbank();
        }

        private void _SucheDenGroessengangInDerDatenbank()
        {
            var grgalist = _GrgaService.HoleAlleFuerFilter(
                ServerParameter, _ErstelleFilterkriterien());

            // A null or empty result leaves _Grga unchanged, which is null after the reset.
            if (grgalist != null && grgalist.Count > 0)
            {
                // If several runs share the origin Id, the first one returned is used.
                _Grga = grgalist.FirstOrDefault();
            }
        }

        private List<Filterkriterium> _ErstelleFilterkriterien()
        {
            return new List<Filterkriterium>
                {
                    new Filterkriterium
                        {
                            Filtertyp = Filtertyp.UND,
                            Operator = Operator.Gleich,
                            Tabellenfeld = "grga_gg_herkunft",
                            Wert = _Eigenschaften[0].Id
                        }
                };
        }

        private bool _WurdeEinGroessengangGefunden()
        {
            return _Grga != null;
        }

        private void _LegeDenNeuenGroessengangAn()
        {
            var fehlerobj = _FedasGroessengangErzeuger.Erzeuge(
                ServerParameter, _Eigenschaften[0].Id);

            // Errors reported by the generator become an exception naming the property Id.
            if (fehlerobj.HatFehler())
            {
                throw new InvalidDataException(
                    "UmsetzerFedasGg - Probleme bei der Größenganganlage für: " +
                    _Eigenschaften[0].Id);
            }
        }

        private void _TrageGroessengangBeimArtikelEin()
        {
            // A run without a size run code is treated as not found.
            if (_Grga == null ||
                _Grga.grga_gg == null)
            {
                throw new InvalidDataException(
                    "UmsetzerFedasGg - Es konnte kein Größengang ermittelt werden für: " +
                    _Eigenschaften[0].Id);
            }

            _Artikel.Grunddaten.agru_gg = _Grga.grga_gg;
        }
    }
}
