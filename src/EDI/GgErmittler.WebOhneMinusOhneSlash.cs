/*
 * Matches sizes after removing hyphens from the input size and slashes from the stored
 * frgg_druckgroesse. For example, input "S-M" is searched as "SM" and matches a stored "S/M".
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerWebOhneMinusOhneSlash : GgErmittlerFedas, IGgErmittlerWebOhneMinusOhneSlash
    {
        public GgErmittlerWebOhneMinusOhneSlash()
        {
        }

        public GgErmittlerWebOhneMinusOhneSlash(IFrggService frggService)
            : base(frggService)

        {
        }

        public GgErmittlerWebOhneMinusOhneSlash(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            // Only hyphens are removed here, so a slash in the input size stays in the compared
            // value.
            string groesseOhneMinusOhneSlash = groesse
                .Replace("-", "")
                ;

            return new Filterkriterium
            {
                Filtertyp = Filtertyp.Oder,
                Operator = Operator.Gleich,
                Wert = groesseOhneMinusOhneSlash,
                Tabellenfeld = "REPLACE(frgg_druckgroesse, '/', '')"
            };
        }
    }
}
