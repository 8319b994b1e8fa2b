/*
 * Finds a size run by trying determiners (IGgErmittler) that a factory creates per GgErmittlerTyp
 * value. It returns the frgg_gg of the first determiner that reports success, or an empty string.
 * Suche stores its inputs in fields that every call overwrites. Typ then tells which determiner
 * was used. When IposSelviro is set, the minus-size determiner runs first. The general loop always
 * skips that determiner.
 */
using System;
using System.Collections.Generic;
using ElvoNex;
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GroessengangSucher : IGroessengangSucher
    {
        readonly IFabrik _GgErmittlerFabrik;
        /// <summary>
        /// The determiner created last; WurdeEinGroessengangErmittelt and the result checks read
        /// it.
        /// </summary>
        IGgErmittler _Ermittler;
        ServerParameter _ServerParameter;
        string _GgFedas;
        string _WgruFedas;
        string _WgruEas;
        GgErmittlerTyp _Typ;

        public GroessengangSucher()
            : this(new GgErmittlerFabrik())
        {
        }

        public GroessengangSucher(IFabrik ggErmittlerFabrik)
        {
            _GgErmittlerFabrik = ggErmittlerFabrik;
        }

        public GgErmittlerTyp Typ
        {
            get { return _Typ; }
            set { _Typ = value; }
        }

        /// <summary>
        /// Returns frgg_gg of the chosen record, or an empty string when no determiner yields one.
        /// </summary>
        public string Suche(ServerParameter serverParameter, IList<string> artikelgroessen, string ggFedas, string wgruFedas, string wgruEas)
        {
            _Initialisiere(serverParameter, ggFedas, wgruFedas, wgruEas);

            if (serverParameter.IposSelviro)
            {
                var ggFedasMitMinus = _ErmittleZuerstMitMinusGroesse(artikelgroessen);
                if (!string.IsNullOrEmpty(ggFedasMitMinus))
                {
                    return ggFedasMitMinus;
                }
            }

            return _ErmittleMitVerschiedenenErmittlern(artikelgroessen);
        }

        private string _ErmittleMitVerschiedenenErmittlern(IList<string> artikelgroessen)
        {
#pragma warning disable 168
            // Tries the enum values in ascending order and stops at the first determiner that
            // reports success, recording its type in _Typ.
            foreach (var typ in Enum.GetValues(typeof (GgErmittlerTyp)))
#pragma warning restore 168
            {
                if ((GgErmittlerTyp) typ == GgErmittlerTyp.GgFedasMinusErmittlerWeb)
                {
                    continue;
                }

                _ErmittleGroessengang(artikelgroessen, typ);
                if (WurdeEinGroessengangErmittelt())
                {
                    _Typ = (GgErmittlerTyp) typ;
                    break;
                }
            }

            // If no determiner succeeded, _Ermittler is the last one tried, or null if its
            // creation failed.
            if (_Ermittler == null || _Ermittler.Frgg == null || string.IsNullOrEmpty(_Ermittler.Frgg.frgg_gg))
            {
                return string.Empty;
            }

            // Marks the returned determiner as successful. This also happens when the loop ended
            // without a success but the last determiner still holds a Frgg with a size run.
            _Ermittler.GroessengangErmittelt = true;

            return _Ermittler.Frgg.frgg_gg;
        }

        private string _ErmittleZuerstMitMinusGroesse(IList<string> artikelgroessen)
        {
            _ErmittleGroessengang(artikelgroessen, GgErmittlerTyp.GgFedasMinusErmittlerWeb);
            if (!WurdeEinGroessengangErmittelt())
            {
                return string.Empty;
            }

            // _Typ is set before the Frgg check. If an empty string is returned here and the loop
            // then finds nothing, Typ still reports the minus determiner.
            _Typ = GgErmittlerTyp.GgFedasMinusErmittlerWeb;
            if (_Ermittler == null || _Ermittler.Frgg == null || string.IsNullOrEmpty(_Ermittler.Frgg.frgg_gg))
            {
                return string.Empty;
            }

            return _Ermittler.Frgg.frgg_gg;
        }

        private void _Initialisiere(ServerParameter serverParameter, string ggFedas, string wgruFedas, string wgruEas)
        {
            _ServerParameter = serverParameter;
            // Resets the reported type for each call, so a failed search reports Keiner unless a
            // step above sets it.
            _Typ = GgErmittlerTyp.Keiner;
            _GgFedas = ggFedas;
            _WgruFedas = wgruFedas;
            _WgruEas = wgruEas;
        }

        private void _ErmittleGroessengang(IList<string> artikelgroessen, object typ)
        {
            try
            {
                // Cleared first so that a failing factory call leaves no earlier determiner in
                // place, whose result would otherwise be read again.
                _Ermittler = null;
                _Ermittler = _GgErmittlerFabrik.Erzeuge<IGgErmittler>(typ);
                _Ermittler.ErmittleGroessengang(_ServerParameter, artikelgroessen, _GgFedas, _WgruFedas, _WgruEas);
            }
            catch (Exception ex)
            {
                // Failures in the factory or in the determiner are logged and swallowed, so the
                // caller moves on to the next type.
                LogSchreiber.SchreibeException(LogLevel.Fehler, ex, _ServerParameter.UserId, "GroessengangErmittler");
            }
        }

        /// <summary>
        /// Reads the most recently created determiner. This reports false if the factory call
        /// failed before any assignment.
        /// </summary>
        public bool WurdeEinGroessengangErmittelt()
        {
            return _Ermittler != null && _Ermittler.GroessengangErmittelt;
        }
    }
}
