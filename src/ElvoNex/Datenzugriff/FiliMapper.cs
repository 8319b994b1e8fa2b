/*
 * Finds the branches in fili whose fili_ilnummer equals the given ILN; it returns a list because
 * several rows may match.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Filialen (Tabelle fili).
    /// </summary>
    public class FiliMapper : DatenMapper<Fili>, IFiliMapper
    {
        public IList<Fili> HoleFuerIln(ServerParameter parameter, string iln)
        {
            return HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "fili_ilnummer", iln));
        }
    }
}
