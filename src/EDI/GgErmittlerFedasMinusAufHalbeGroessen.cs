/*
 * Variant of the FEDAS range finder that reads a trailing hyphen as a half size before matching
 * against the print size.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerFedasMinusAufHalbeGroessen : GgErmittlerFedas, IGgErmittlerFedasMinusAufHalbeGroessen
    {
        public GgErmittlerFedasMinusAufHalbeGroessen()
        {
        }

        public GgErmittlerFedasMinusAufHalbeGroessen(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerFedasMinusAufHalbeGroessen(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            // A size ending in "-" loses the hyphen and gets ",5" with a comma, so "42-" is
            // matched as "42,5". Any other size is passed through unchanged.
            var wert = groesse.EndsWith("-") ? groesse.Substring(0, groesse.Length - 1)
                + ",5" : groesse;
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
