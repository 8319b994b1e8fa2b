using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Baut die Parameter einer Abfrage wie Abfragen.
    /// </summary>
    public class Abfrage : IAbfrage
    {
        public IDataParameter ErzeugeParameter(string name, object wert)
        {
            return Abfragen.ErzeugeParameter(name, wert);
        }
    }
}
