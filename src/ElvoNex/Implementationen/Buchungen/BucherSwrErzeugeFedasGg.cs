/*
 * Books one BuchungSwrErzeugeFedasGg. Buche runs _Buche either on an access set by
 * InitialisiereBucher or through a new session, and stores the errors in Buchungsergebnis. _Buche
 * reads the frgg sizes, saves the grga head first, and writes the grps rows only when that save
 * had no errors. Exceptions never leave Buche; their message becomes the booking error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Erzeugt aus den Größen des FEDAS-Referenzgrößengangs (frgg_gg = FedasGg) den Größengang
    /// gleichen Namens: eine grga-Zeile und je Größe eine grps-Zeile mit derselben
    /// Positionsreferenz (Größe = Eingabegröße, Druck und Originalgröße = Druckgröße). Vorhandene
    /// Zeilen werden aktualisiert, weil sich ein FEDAS-Größengang ändern kann.
    /// </summary>
    public class BucherSwrErzeugeFedasGg : IBucher
    {
        private readonly BuchungSwrErzeugeFedasGg _Buchung;
        private readonly IDbSessionFactory _DbSessionFactory;
        private readonly IFrggService _FrggService;
        private readonly IGrgaService _GrgaService;
        private readonly IGrpsService _GrpsService;
        /// <summary>
        /// Stays null unless InitialisiereBucher is called; in that case Buche works on the
        /// caller's access instead of opening its own session.
        /// </summary>
        private IDbZugriff _DbZugriff;

        public IBuchungsergebnis Buchungsergebnis { get; private set; }

        public BucherSwrErzeugeFedasGg(BuchungSwrErzeugeFedasGg buchung)
            : this(buchung, new DbSessionFactory(), new FrggImplementation(), new GrgaImplementation(), new GrpsImplementation())
        {
        }

        public BucherSwrErzeugeFedasGg(BuchungSwrErzeugeFedasGg buchung, IDbSessionFactory dbSessionFactory, IFrggService frggService,
            IGrgaService grgaService, IGrpsService grpsService)
        {
            _Buchung = buchung;
            _DbSessionFactory = dbSessionFactory;
            _FrggService = frggService;
            _GrgaService = grgaService;
            _GrpsService = grpsService;
            // Starts with an empty error object, so the result is never null, even before Buche.
            Buchungsergebnis = new Buchungsergebnis { Buchungsfehler = new FehlerObjekt() };
        }

        public void InitialisiereBucher(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public void Buche()
        {
            try
            {
                // A given access is used as is; otherwise a new session runs _Buche through
                // FuehreInTransaktionAus.
                Buchungsergebnis.Buchungsfehler = _DbZugriff != null
                    ? _Buche(_DbZugriff)
                    : _DbSessionFactory.CreateSession().FuehreInTransaktionAus(_Buche);
            }
            catch (Exception ex)
            {
                Buchungsergebnis.Buchungsfehler = new FehlerObjekt(ex.Message);
            }
        }

        private FehlerObjekt _Buche(IDbZugriff dbZugriff)
        {
            var parameter = _Buchung.Parameter;
            var gg = _Buchung.FedasGg;
            // All three services must get the same access before the first read.
            _FrggService.InitialisiereImplementation(dbZugriff);
            _GrgaService.InitialisiereImplementation(dbZugriff);
            _GrpsService.InitialisiereImplementation(dbZugriff);

            // Sizes are ordered by position reference, which fixes the order of the grps rows
            // below.
            var groessen = _FrggService.HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "frgg_gg", gg))
                .OrderBy(x => x.frgg_pos_ref).ToList();
            // A size run without sizes is an error, and nothing is written.
            if (!groessen.Any())
                return new FehlerObjekt("Der FEDAS-Größengang " + gg + " hat keine Größen.");

            var grga = _GrgaService.HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "grga_gg", gg)).FirstOrDefault()
                       ?? new Grga { grga_gg = gg, Status = ElementStatus.Neu };
            grga.grga_gg_herkunft = gg;
            grga.grga_refgg = _Buchung.FedasRefGg;
            grga.grga_herkunft = _Buchung.Herkunft;
            grga.grga_editor = parameter.Editor;
            grga.grga_editdat = DateTime.Now;
            // Only a loaded head switches to Geaendert; a new one keeps Neu for the save.
            if (grga.Status != ElementStatus.Neu) { grga.Status = ElementStatus.Geaendert; }

            var fehler = _GrgaService.Speichere(parameter, grga);
            // Returning here leaves the grps rows untouched when the head could not be saved.
            if (fehler.HatFehler())
                return fehler;

            var vorhandene = _GrpsService.HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "grps_gg", gg));
            var grpsListe = new List<Grps>();
            byte intPos = 1;
            foreach (var frgg in groessen)
            {
                // An existing row is matched by position reference. Existing grps rows without a
                // matching frgg size are not in the list and stay as they are.
                var grps = vorhandene.FirstOrDefault(x => x.grps_pos_ref == frgg.frgg_pos_ref)
                           ?? new Grps { grps_gg = gg, grps_pos_ref = frgg.frgg_pos_ref, Status = ElementStatus.Neu };
                // Internal positions are renumbered from 1 in position-reference order, e.g.
                // references 3, 5 and 7 become 1, 2 and 3.
                grps.grps_int_pos = intPos++;
                grps.grps_groesse = frgg.frgg_eingabegroesse;
                grps.grps_druck = frgg.frgg_druckgroesse;
                grps.grps_originalgroesse = frgg.frgg_druckgroesse;
                grps.grps_editor = parameter.Editor;
                grps.grps_editdat = DateTime.Now;
                if (grps.Status != ElementStatus.Neu) { grps.Status = ElementStatus.Geaendert; }
                grpsListe.Add(grps);
            }

            // All rows are saved together in one call, and its errors become the booking result.
            return _GrpsService.SpeichereListe(parameter, grpsListe);
        }
    }
}
