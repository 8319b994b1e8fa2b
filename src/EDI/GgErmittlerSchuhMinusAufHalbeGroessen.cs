/*
 * Variant of the shoe range finder that reads a trailing hyphen as a half size, written with a
 * point.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerSchuhMinusAufHalbeGroessen : GgErmittlerSchuh, IGgErmittlerSchuhMinusAufHalbeGroessen
    {
        public GgErmittlerSchuhMinusAufHalbeGroessen()
        {
        }

        public GgErmittlerSchuhMinusAufHalbeGroessen(IFrggService frggService)
            : base(frggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            // "42-" becomes "42.5". Unlike the FEDAS half-size variant, this one uses a point
            // instead of a comma. Other sizes are passed through unchanged.
            var wert = groesse.EndsWith("-") ? groesse.Substring(0, groesse.Length - 1)
                + ".5" : groesse;
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.FilterListe,
                Operator = Operator.Gleich,
                Wert = wert,
                Tabellenfeld = "frgg_druckgroesse"
            };
        }
    }
}
