using System.Xml;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Öffnet eine XML-Datei zum Lesen; Leerraum zwischen den Elementen wird übergangen, die
    /// Kodierung kommt aus der XML-Deklaration. Der Leser schließt die Datei, wenn er selbst
    /// geschlossen wird.
    /// </summary>
    public class XmlLeser : IXmlLeser
    {
        public XmlReader Create(string dateiname)
        {
            return XmlReader.Create(dateiname, new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true, DtdProcessing = DtdProcessing.Prohibit });
        }
    }
}
