/*
 * Narrows the generic filtered read to supplier articles that already carry an article key.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Artikelzuordnungen der Lieferantenartikel (sarz).
    /// </summary>
    public class SarzMapper : DatenMapper<Sarz>, ISarzMapper
    {
        public IList<Sarz> HoleZugeordneteArtikel(ServerParameter serverParameter)
        {
            // The filter is a single field test, sarz_key_agru IS NOT NULL. Its value argument is
            // null because this operator compares against nothing.
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.IstNichtNull, "sarz_key_agru", null));
        }
    }
}
