/*
 * Adds imported sizes to the size set of one size group and saves the whole set. LegeAn stores its
 * arguments in fields and loads the existing sizes for the first import entry's grps_gg. For every
 * import entry it then appends a new size whose grps_pos_ref is one below the current smallest,
 * renumbers grps_int_pos over the whole set in pos_ref order and saves the set through
 * IGrpsService. Problems after the argument check are logged and collected in a FehlerObjekt that
 * is returned rather than thrown. Each call overwrites the field state of the previous one.
 */
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Implementationen
{
    public class GrpsAktualisierer : IGrpsAktualisierer
    {
        private readonly IGrpsService _GrpsService;
        private ServerParameter _ServerParameter;
        /// <summary>
        /// Import entries receive the pos_ref assigned to them, and it is set back to 0 if saving
        /// throws.
        /// </summary>
        private IList<Grps> _Importgroessen;
        /// <summary>
        /// Existing sizes of the group plus the sizes added in this run; this is the list that is
        /// renumbered and saved.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Grps> _Artikelgroessen;
        private FehlerObjekt _Fehler;

        public GrpsAktualisierer() : this(new GrpsImplementation())
        { }

        public GrpsAktualisierer(IGrpsService grpsService)
        {
            _GrpsService = grpsService;
        }

        public FehlerObjekt LegeAn(ServerParameter serverParameter, IList<Grps> groessen)
        {
            _Initialisiere(serverParameter, groessen);

            // A null or empty import list returns a fresh FehlerObjekt without calling the
            // service.
            if (!_SindDieImportgroessenGueltig())
            {
                return new FehlerObjekt();
            }

            _HoleArtikelgroessen();

            // A failed load has already recorded an error, so the method stops before
            // _Artikelgroessen is used.
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            _LegeAn();

            return _Fehler;
        }

        private void _Initialisiere(ServerParameter serverParameter, IList<Grps> groessen)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            _ServerParameter = serverParameter;
            _Importgroessen = groessen;
            _Fehler = new FehlerObjekt();
        }

        private bool _SindDieImportgroessenGueltig()
        {
            return _Importgroessen != null && _Importgroessen.Any();
        }

        private void _HoleArtikelgroessen()
        {
            try
            {
                _Artikelgroessen = _GrpsService.HoleAlleFuerFilter(_ServerParameter, _ErstelleGrpsFilter());
            }
            catch (Exception)
            {
                // The caught exception is discarded; only this text is logged and returned.
                var logeintrag = string.Format("GrpsAktualisierer: Fehler beim Ermitteln der Grössen für GG {0}.", _Importgroessen[0].grps_gg);
                _ErstelleFehlerUndLogeintrag(logeintrag);
            }
        }

        private IList<Filterkriterium> _ErstelleGrpsFilter()
        {
            // Only the first import entry's group is used, so the loaded set is the sizes of that
            // single grps_gg.
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Datenfilter, Operator.Gleich, "grps_gg", _Importgroessen[0].grps_gg);
            return filter;
        }

        private void _LegeAn()
        {
            _LegeNeueGroessenAn();
            _NummeriereIntPosNeu();
            _SpeichereNeueGroessen();
        }

        private void _LegeNeueGroessenAn()
        {
            foreach (var groesse in _Importgroessen)
            {
                _AktualisiereGroesse(groesse);
            }
        }

        private void _AktualisiereGroesse(Grps groesse)
        {
            byte posRef = _ErstelleNeueGroesse(groesse);
            _TragePosRefEin(groesse, posRef);
        }

        private void _TragePosRefEin(Grps groesse, byte posRef)
        {
            // 0 signals that no size was created, so the import entry keeps its previous pos_ref.
            groesse.grps_pos_ref = posRef == 0 ? groesse.grps_pos_ref : posRef;
        }

        private byte _ErstelleNeueGroesse(Grps groesse)
        {
            // Each new size is added to _Artikelgroessen, so the minimum drops with every import:
            // with a smallest existing pos_ref of 10, two imports get 9 and 8.
            var posref = _ErmittleKleinstePosref();

            // At 1 no smaller reference is left. The entry is reported as an error and the loop
            // continues with the next import, which reaches the same limit.
            if (posref == 1)
            {
                var logeintrag = string.Format("GrpsAktualisierer: Fehler beim Erstellen der neuen Grösse {0} in GG {1}.", groesse.grps_groesse, groesse.grps_gg);
                _ErstelleFehlerUndLogeintrag(logeintrag);
                return 0;
            }

            var kleinstePosRef = (byte)(posref - 1);
            _ErstelleNeueGroesseAus(groesse, kleinstePosRef);

            return kleinstePosRef;
        }

        private byte _ErmittleKleinstePosref()
        {
            // Min throws InvalidOperationException when the group has no sizes yet.
            return _Artikelgroessen.OrderBy(g => g.grps_pos_ref).ToList().Min(g => g.grps_pos_ref);
        }

        private void _ErstelleFehlerUndLogeintrag(string logeintrag)
        {
            // Empty text records nothing, neither a log entry nor an error.
            if (string.IsNullOrEmpty(logeintrag))
            {
                return;
            }

            ElvoNex.LogSchreiber.SchreibeLogEintrag(ElvoNex.LogLevel.Error, logeintrag, _ServerParameter.UserId, "TD Standardartikel-Import");
            _Fehler.AddRange(new FehlerObjekt(logeintrag));
        }

        private void _ErstelleNeueGroesseAus(Grps groesse, byte posRef)
        {
            _Artikelgroessen.Add(new Grps
            {
                grps_mandant = _ServerParameter.Mandant,
                grps_gg = groesse.grps_gg,
                grps_pos_ref = posRef,
                grps_groesse = groesse.grps_groesse,
                grps_druck = groesse.grps_groesse,
                grps_originalgroesse = groesse.grps_groesse,
                Status = ElementStatus.Neu
            });
        }

        private void _NummeriereIntPosNeu()
        {
            // Without any new size the set is neither renumbered nor stamped, but it is still
            // passed to SpeichereListe afterwards.
            if (!_Artikelgroessen.Any(g => g.Status == ElementStatus.Neu))
            {
                return;
            }

            // Sorted by pos_ref, so new sizes, which hold the lowest references, get the first
            // positions: refs 8, 9, 10 become int_pos 1, 2, 3.
            var komplettesGroessenset = _Artikelgroessen.OrderBy(g => g.grps_pos_ref).ToList();
            byte intPos = 1;

            foreach (var hInGrps in komplettesGroessenset)
            {
                hInGrps.grps_int_pos = intPos++;
                hInGrps.grps_editor = _ServerParameter.Editor;
                hInGrps.grps_editdat = DatumsBereitsteller.Jetzt();
                // New and Aus entries keep their status; every other entry is marked as changed
                // because its int_pos and edit stamp were rewritten.
                hInGrps.Status = hInGrps.Status == ElementStatus.Neu || hInGrps.Status == ElementStatus.Aus ? hInGrps.Status : ElementStatus.Geaendert;
            }
        }

        private void _SpeichereNeueGroessen()
        {
            try
            {
                // Errors reported by the service are merged into _Fehler; only an exception
                // triggers the pos_ref reset.
                _Fehler.AddRange(_GrpsService.SpeichereListe(_ServerParameter, _Artikelgroessen));
            }
            catch
            {
                _SetzePosRefZurueck();
                var logeintrag = string.Format("GrpsAktualisierer: Fehler beim Speichern der Grössen für GG {0}.", _Importgroessen[0].grps_gg);
                _ErstelleFehlerUndLogeintrag(logeintrag);
            }
        }

        private void _SetzePosRefZurueck()
        {
            _Importgroessen.ToList().ForEach(g => g.grps_pos_ref = 0);
        }
    }
}
