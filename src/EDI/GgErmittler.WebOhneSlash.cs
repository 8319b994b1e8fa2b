/*
 * Removes slashes on both sides. The input size is changed with string.Replace and the stored
 * frgg_druckgroesse with SQL REPLACE. For example, "38/40" is searched as "3840" against stored
 * "38/40" seen as "3840".
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerWebOhneSlash : GgErmittlerFedas, IGgErmittlerWebOhneSlash
    {
        /// <summary>
        /// The parameterless constructor supplies a new FrggImplementation as the size-run service.
        /// </summary>
        public GgErmittlerWebOhneSlash()
            : this(new FrggImplementation())
        {
        }

        public GgErmittlerWebOhneSlash(IFrggService frggService)
            : base(frggService)
        {
        }

        public GgErmittlerWebOhneSlash(IFrggService frggService, IFzggService fzggService)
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
                Tabellenfeld = "REPLACE(frgg_druckgroesse, '/', '')"
            };
        }
    }
}
