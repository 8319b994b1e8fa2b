using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Schreibt eine XML-Datei Element für Element; jeder Schritt meldet seine Fehler.
    /// </summary>
    public interface IXmlDateiSchreiber
    {
        FehlerObjekt ErstelleDatei(ServerParameter parameter, string dateiname);

        FehlerObjekt WriteStartElement(string name);

        FehlerObjekt WriteElementString(string name, string wert);

        FehlerObjekt WriteEndElement();

        FehlerObjekt EndDocumentAndClose();
    }
}
