/*
 * Removes slashes from the input size but hyphens from the stored frgg_druckgroesse before an
 * exact comparison. For example, input "S/M" becomes "SM" and matches a stored "S-M".
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerWebOhneSlashOhneMinus : GgErmittlerFedas, IGgErmittlerWebOhneSlashOhneMinus
    {
        public GgErmittlerWebOhneSlashOhneMinus()
        {
        }

        public GgErmittlerWebOhneSlashOhneMinus(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerWebOhneSlashOhneMinus(IFrggService frggService, IFzggService fzggService)
            : base(frggService, fzggService)
        {
        }

        protected override Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            string groesseOhneSlash = groesse.Replace("/", "");
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.Oder,
                Operator = Operator.Gleich,
                Wert = groesseOhneSlash,
                Tabellenfeld = "REPLACE(frgg_druckgroesse, '-', '')"
            };
        }
    }
}
