/*
 * Variant of the shoe range finder that rewrites decimal commas in the incoming size to points
 * before matching the print size.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerSchuhKommaAufPunkt : GgErmittlerSchuh, IGgErmittlerSchuhKommaAufPunkt
    {
        public GgErmittlerSchuhKommaAufPunkt()
        {
        }

        public GgErmittlerSchuhKommaAufPunkt(IFrggService frggService)
            : base(frggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            string wert = groesse;
            // Every comma is replaced, so "42,5" becomes "42.5". Sizes without a comma are passed
            // through unchanged.
            if (groesse.IndexOf(",", System.StringComparison.Ordinal) >= 0)
            {
                wert = groesse.Replace(",", ".");
            }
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
