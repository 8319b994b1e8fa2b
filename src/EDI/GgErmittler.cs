/*
 * Determines a size range (Frgg) for a list of sizes. GgErmittlerBasis runs a fixed sequence in
 * ErmittleGroessengang: it validates and stores the inputs, clears earlier results and asks
 * IstGgErmittlungMoeglich. It then lets the subclass build a filter, queries the Frgg service with
 * that filter and the size count, and lets the subclass choose a result, which it reports through
 * _SetzeFrgg. GgErmittlerBte matches each size against frgg_druckgroesse and leaves the candidates
 * in FrggListe, while GgErmittlerBteTextil always declines. GgErmittlerFabrik maps a
 * GgErmittlerTyp value to a concrete determiner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using GgErmittlerTyp = ElvoNex.GlobaleDefinitionen.WebService.GgErmittlerTyp;

namespace Implementationen.EDI
{
    public abstract class GgErmittlerBasis : IGgErmittler
    {
        protected IFrggService _FrggService;
        /// <summary>
        /// _Groessenliste, _AnzahlGroessen, _Filter and _FrggListe are per-call state shared by the
        /// base sequence and the subclass steps.
        /// </summary>
        protected IList<string> _Groessenliste;
        protected IList<Filterkriterium> _Filter;
        protected int _AnzahlGroessen;
        protected IList<Frgg> _FrggListe;
        protected string _GgFedas;
        protected string _WgruFedas;
        private string _WgruEas;
        private ServerParameter _ServerParameter;

        /// <summary>
        /// Must assign _Filter, because _LadeGroessengaenge reads _Filter.Count immediately
        /// afterwards.
        /// </summary>
        protected abstract void _ErstelleFilter();

        protected abstract void _ErmittleGroessengang();

        public Frgg Frgg { get; set; }
        public bool GroessengangErmittelt { get; set; }

        protected GgErmittlerBasis() : this(new FrggImplementation())
        {
        }

        protected GgErmittlerBasis(IFrggService frggService)
        {
            _FrggService = frggService;
        }

        public void ErmittleGroessengang(ServerParameter serverParameter, IList<string> groessen, string ggFedas, string wgruFedas, string wgruEas)
        {
            _PruefeParameter(serverParameter, groessen, ggFedas, wgruFedas, wgruEas);

            // Results are cleared before the feasibility check, so a declined call leaves Frgg
            // null and GroessengangErmittelt false instead of the previous result.
            GroessengangErmittelt = false;
            Frgg = null;

            if (IstGgErmittlungNichtMoeglich())
                return;

            _ErstelleFilter();
            _LadeGroessengaenge();
            _ErmittleGroessengang();
        }

        private void _PruefeParameter(ServerParameter serverParameter, IList<string> groessen, string ggFedas, string wgruFedas, string wgruEas)
        {
            // A null list and an empty size list both raise ArgumentNullException; null strings
            // are stored as empty so later steps need no null checks.
            if (groessen == null || !groessen.Any())
                throw new ArgumentNullException(nameof(groessen));

            _ServerParameter = serverParameter;
            _Groessenliste = groessen;
            _GgFedas = ggFedas ?? string.Empty;
            _WgruFedas = wgruFedas ?? string.Empty;
            _WgruEas = wgruEas ?? string.Empty;
        }

        private bool IstGgErmittlungNichtMoeglich() => !IstGgErmittlungMoeglich(_WgruEas);

        /// <summary>
        /// The default allows every call; subclasses override it to decline based on the EAS
        /// article group.
        /// </summary>
        public virtual bool IstGgErmittlungMoeglich(string wgruEas)
        {
            return true;
        }

        private void _LadeGroessengaenge()
        {
            // With no filter criteria the service is not queried and _FrggListe keeps its current
            // value.
            if (_Filter.Count == 0)
                return;

            _FrggListe = _FrggService.HoleDiePassendenGroessengaengeFuer(_ServerParameter, _Filter, _AnzahlGroessen);
        }

        protected void _SetzeFrgg(Frgg frgg)
        {
            Frgg = frgg;
            // A Frgg only counts as found when frgg_gg is not blank; one whose frgg_gg is
            // whitespace is still stored in Frgg, but GroessengangErmittelt stays false.
            GroessengangErmittelt = frgg != null && !string.IsNullOrWhiteSpace(frgg.frgg_gg);
        }
    }

    public class GgErmittlerBte : GgErmittlerBasis, IGgErmittlerBte
    {
        public IList<Frgg> FrggListe => _FrggListe;

        public GgErmittlerBte() : this(new FrggImplementation())
        {
        }

        public GgErmittlerBte(IFrggService frggService) : base(frggService)
        {
            _FrggService = frggService;
        }

        protected override void _ErstelleFilter()
        {
            // Example: sizes S, M and L give three inner criteria wrapped in one outer criterion,
            // and the service receives 3 as the size count.
            _AnzahlGroessen = _Groessenliste.Count;
            var liste = _Groessenliste.Select(_ErstelleFilterkriteriumFuer).ToList();

            _Filter = new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.VergleicheAndereTabelle,
                    Operator = Operator.Gleich,
                    FilterListe = liste
                }
            };
        }

        protected virtual Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.VergleicheAndereTabelle,
                Operator = Operator.Gleich,
                Wert = groesse,
                Tabellenfeld = "frgg_druckgroesse"
            };
        }

        /// <summary>
        /// Picks no single Frgg, so after a call Frgg stays null and GroessengangErmittelt false;
        /// callers read the candidates through FrggListe.
        /// </summary>
        protected override void _ErmittleGroessengang()
        {
        }
    }

    public class GgErmittlerBteTextil : IGgErmittlerBteTextil
    {
        public Frgg Frgg { get; set; }
        public bool GroessengangErmittelt { get; set; }

        /// <summary>
        /// Always false, and ErmittleGroessengang does nothing, so Frgg and GroessengangErmittelt
        /// change only when a caller sets them.
        /// </summary>
        public bool IstGgErmittlungMoeglich(string wgruEas)
        {
            return false;
        }

        public void ErmittleGroessengang(ServerParameter serverParameter, IList<string> groessen, string ggFedas, string wgruFedas, string wgruEas)
        {
        }
    }

    public class GgErmittlerFabrik : IFabrik
    {
        public T Erzeuge<T>() where T : class
        {
            // Only the overload that takes a GgErmittlerTyp is supported.
            throw new NotSupportedException();
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            T objekt = null;

            // A parameter that is not a GgErmittlerTyp, including null, falls back to the enum's
            // default value and goes through the switch like any other value.
            var ggErmittlerTyp = parameter is GgErmittlerTyp
                ? (GgErmittlerTyp) parameter
                : default(GgErmittlerTyp);
            switch (ggErmittlerTyp)
            {
                case GgErmittlerTyp.KeineUmrechnung:
                    // The as-conversion yields null instead of throwing when the created
                    // determiner does not implement T, so callers can receive null.
                    objekt = new GgErmittlerNurMinus() as T;
                    break;
                case GgErmittlerTyp.Schuh:
                    objekt = new GgErmittlerSchuh() as T;
                    break;
                case GgErmittlerTyp.SchuheMinusAufHalbeGroessen:
                    objekt = new GgErmittlerSchuhMinusAufHalbeGroessen() as T;
                    break;
                case GgErmittlerTyp.SchuhKommaAufPunkt:
                    objekt = new GgErmittlerSchuhKommaAufPunkt() as T;
                    break;
                case GgErmittlerTyp.Fedas:
                    objekt = new GgErmittlerFedas() as T;
                    break;
                case GgErmittlerTyp.FedasOhneSlash:
                    objekt = new GgErmittlerFedasOhneSlash() as T;
                    break;
                case GgErmittlerTyp.FedasPunktAufKomma:
                    objekt = new GgErmittlerFedasPunktAufKomma() as T;
                    break;
                case GgErmittlerTyp.FedasMinusAufHalbeGroessen:
                    objekt = new GgErmittlerFedasMinusAufHalbeGroessen() as T;
                    break;
                case GgErmittlerTyp.FedasOhneMinusOhneSlash:
                    objekt = new GgErmittlerFedasOhneMinusOhneSlash() as T;
                    break;
                case GgErmittlerTyp.FedasOhneSlashOhneMinus:
                    objekt = new GgErmittlerFedasOhneSlashOhneMinus() as T;
                    break;
                case GgErmittlerTyp.Web:
                    objekt = new GgErmittlerWeb() as T;
                    break;
                case GgErmittlerTyp.WebOhneSlash:
                    objekt = new GgErmittlerWebOhneSlash() as T;
                    break;
                case GgErmittlerTyp.WebPunktAufKomma:
                    objekt = new GgErmittlerWebPunktAufKomma() as T;
                    break;
                case GgErmittlerTyp.WebOhneMinusOhneSlash:
                    objekt = new GgErmittlerWebOhneMinusOhneSlash() as T;
                    break;
                case GgErmittlerTyp.WebOhneSlashOhneMinus:
                    objekt = new GgErmittlerWebOhneSlashOhneMinus() as T;
                    break;
                case GgErmittlerTyp.BteTextil:
                    objekt = new GgErmittlerBteTextil() as T;
                    break;
                case GgErmittlerTyp.Unbekannt:
                    objekt = new GgErmittlerUnbekannt() as T;
                    break;
                default:
                    // Any value without a case raises ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
            }

            return objekt;
        }
    }
}
