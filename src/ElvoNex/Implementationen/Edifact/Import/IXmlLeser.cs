using System.Xml;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Öffnet eine XML-Datei zum Lesen.
    /// </summary>
    public interface IXmlLeser
    {
        XmlReader Create(string dateiname);
    }
}
