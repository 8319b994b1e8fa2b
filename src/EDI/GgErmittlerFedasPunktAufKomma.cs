/*
 * Variant of the FEDAS range finder that rewrites decimal points in the incoming size to commas
 * before matching the print size.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerFedasPunktAufKomma : GgErmittlerFedas, IGgErmittlerFedasPunktAufKomma
    {
        public GgErmittlerFedasPunktAufKomma()
        {
        }

        public GgErmittlerFedasPunktAufKomma(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerFedasPunktAufKomma(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            string wert = groesse;
            // Every point is replaced, not only the first, so "42.5" becomes "42,5". Sizes without
            // a point are passed through unchanged.
            if (groesse.IndexOf(".", System.StringComparison.Ordinal) >= 0)
            {
                wert = groesse.Replace(".", ",");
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
