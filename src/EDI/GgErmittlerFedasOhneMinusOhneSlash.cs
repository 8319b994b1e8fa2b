/*
 * Variant of the FEDAS range finder that strips hyphens from the incoming size and compares it
 * with the print size after slashes are removed from the column.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerFedasOhneMinusOhneSlash : GgErmittlerFedas, IGgErmittlerFedasOhneMinusOhneSlash
    {
        public GgErmittlerFedasOhneMinusOhneSlash()
        {
        }

        public GgErmittlerFedasOhneMinusOhneSlash(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerFedasOhneMinusOhneSlash(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            // For example, "38-40" becomes "3840" and is compared with frgg_druckgroesse after
            // every "/" in it has been removed.
            var wert = groesse.Replace("-", "");
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.FilterListe,
                Operator = Operator.Gleich,
                Wert = wert,
                Tabellenfeld = "REPLACE(frgg_druckgroesse, '/', '')"
            };
        }
    }
}
