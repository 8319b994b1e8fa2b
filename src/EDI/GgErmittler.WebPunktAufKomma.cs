/*
 * Turns decimal points in the input size into commas before an exact comparison with
 * frgg_druckgroesse. For example, "42.5" is searched as "42,5".
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerWebPunktAufKomma : GgErmittlerFedas, IGgErmittlerWebPunktAufKomma
    {
        public GgErmittlerWebPunktAufKomma()
        {
        }

        public GgErmittlerWebPunktAufKomma(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerWebPunktAufKomma(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            string groesseMitPunkt = groesse;

            // Sizes without a dot pass through unchanged, and every dot in the size is replaced.
            if (groesse.IndexOf(".", System.StringComparison.Ordinal) >= 0)
            {
                groesseMitPunkt = groesse.Replace(".", ",");
            }
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.Oder,
                Operator = Operator.Gleich,
                Wert = groesseMitPunkt,
                Tabellenfeld = "frgg_druckgroesse"
            };
        }
    }
}
