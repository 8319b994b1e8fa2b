/*
 * Looks up the currency of one supplier. The entry method first throws on a null serverParameter
 * and only then queries anything. It then builds two equality criteria, one on the
 * serverParameter's Mandant and one on the supplier key, and passes them to the injected supplier
 * service. The currency of the first matching record is returned, and an empty string is returned
 * when there is no record or no currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Implementationen.EDI
{
    public class ErmittlerLieferantenwaehrung :
        IErmittlerLieferantenwaehrung
    {
        /// <summary>
        /// Supplier lookup service; the parameterless constructor supplies LiefImplementation.
        /// </summary>
        private readonly GlobaleDefinitionen.ILiefService _LiefService;

        public ErmittlerLieferantenwaehrung() :
            this(new LiefImplementation())
        {
        }

        public ErmittlerLieferantenwaehrung(
            GlobaleDefinitionen.ILiefService liefService)
        {
            _LiefService = liefService;
        }

        public string ErmittleLieferantenwaehrungFuer(
            GlobaleDefinitionen.ServerParameter serverParameter,
            int keyLief)
        {
            _PruefeServerParameter(serverParameter);
            return _ErmittleWaehrungFuerFuer(serverParameter, keyLief);
        }

        private string _ErmittleWaehrungFuerFuer(
            GlobaleDefinitionen.ServerParameter serverParameter, int keyLief)
        {
            var filter = _ErstelleFilterFuerLieferantenwaehrung(serverParameter, keyLief);

            // If several records match, only the first counts; if none matches, lief is null and
            // the validity check below catches it.
            var lief = _LiefService.HoleAlleFuerFilter(
                serverParameter, filter).FirstOrDefault();

            if (!_DerLieferantIstGueltig(lief))
            {
                // Callers get an empty string, never null, both for an unknown supplier and for
                // one whose currency is null.
                return string.Empty;
            }

            return lief.lief_waer;
        }

        private bool _DerLieferantIstGueltig(GlobaleDefinitionen.Lief lief)
        {
            return
                lief != null &&
                lief.lief_waer != null;
        }

        private List<GlobaleDefinitionen.Filterkriterium>
            _ErstelleFilterFuerLieferantenwaehrung(
                GlobaleDefinitionen.ServerParameter serverParameter, int keyLief)
        {
            // Both criteria are typed UND, so a record must match both the serverParameter's
            // Mandant and the supplier key.
            return new List<GlobaleDefinitionen.Filterkriterium>
                {
                    _ErstelleFilterFuer(
                        "lief_mandant", serverParameter.Mandant),
                    _ErstelleFilterFuer(
                        "lief_key_lief", keyLief)
                };
        }

        private GlobaleDefinitionen.Filterkriterium
            _ErstelleFilterFuer(string feldname, object wert)
        {
            // Every criterion built here is an AND-linked equality test on one table field.
            return new GlobaleDefinitionen.Filterkriterium
                {
                    Filtertyp = GlobaleDefinitionen.Filtertyp.UND,
                    Operator = GlobaleDefinitionen.Operator.Gleich,
                    Tabellenfeld = feldname,
                    Wert = wert
                };
        }

        private static void _PruefeServerParameter(
            GlobaleDefinitionen.ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
        }
    }
}
