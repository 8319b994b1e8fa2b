/*
 * Variant of the FEDAS range finder that ignores slashes on both sides when matching sizes against
 * the print size.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerFedasOhneSlash : GgErmittlerFedas, IGgErmittlerFedasOhneSlash
    {
        public GgErmittlerFedasOhneSlash()
            : this(new FrggImplementation())
        {
        }

        public GgErmittlerFedasOhneSlash(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerFedasOhneSlash(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            // For example, "38/40" becomes "3840", which equals a stored print size "38/40" once
            // the SQL REPLACE has removed its slash.
            var wert = groesse.Replace("/", "");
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
