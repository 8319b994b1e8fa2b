using System.IO;

namespace ElvoNex.Tools
{
    /// <summary>
    /// Schreibt Daten in eine Datei; eine vorhandene Datei wird überschrieben.
    /// </summary>
    public class DateiErzeuger : IDateiErzeuger
    {
        public void SchreibeDatenInDatei(string dateiPfadName, byte[] daten)
        {
            File.WriteAllBytes(dateiPfadName, daten);
        }
    }
}
