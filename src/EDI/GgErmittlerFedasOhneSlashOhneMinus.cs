/*
 * Variant of the FEDAS range finder that strips slashes from the incoming size and hyphens from
 * the stored print size.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerFedasOhneSlashOhneMinus : GgErmittlerFedas, IGgErmittlerFedasOhneSlashOhneMinus
    {
        public GgErmittlerFedasOhneSlashOhneMinus()
        {
        }

        public GgErmittlerFedasOhneSlashOhneMinus(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerFedasOhneSlashOhneMinus(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            // For example, "38/40" becomes "3840" and matches a stored print size "38-40", because
            // the column expression removes the hyphen.
            var wert = groesse.Replace("/", "");
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.FilterListe,
                Operator = Operator.Gleich,
                Wert = wert,
                Tabellenfeld = "REPLACE(frgg_druckgroesse, '-', '')"
            };
        }
    }
}
