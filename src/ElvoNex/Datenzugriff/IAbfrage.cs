using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Baut die Teile einer Abfrage für die Datenbank des Zugriffs.
    /// </summary>
    public interface IAbfrage
    {
        IDataParameter ErzeugeParameter(string name, object wert);
    }
}
