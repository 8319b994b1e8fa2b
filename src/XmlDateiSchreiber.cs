/*
 * Writes an XML file step by step through one XmlWriter kept in a field. Each step returns a
 * FehlerObjekt instead of throwing. The calls must come in this order: ErstelleDatei, then the
 * element writes, then EndDocumentAndClose. A write before ErstelleDatei or after closing hits the
 * null writer, and _Fuehre returns that as an error.
 */
using System;
using System.Text;
using System.Xml;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Schreibt eine eingerückte UTF-8-XML-Datei. EndDocumentAndClose schließt alle noch offenen
    /// Elemente und die Datei.
    /// </summary>
    public class XmlDateiSchreiber : IXmlDateiSchreiber
    {
        private XmlWriter _Schreiber;

        public FehlerObjekt ErstelleDatei(ServerParameter parameter, string dateiname)
        {
            return _Fuehre(() =>
            {
                // UTF8Encoding(false) makes the file start without a byte order mark.
                _Schreiber = XmlWriter.Create(dateiname, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) });
                _Schreiber.WriteStartDocument();
            });
        }

        public FehlerObjekt WriteStartElement(string name)
        {
            return _Fuehre(() => _Schreiber.WriteStartElement(name));
        }

        public FehlerObjekt WriteElementString(string name, string wert)
        {
            return _Fuehre(() => _Schreiber.WriteElementString(name, wert));
        }

        public FehlerObjekt WriteEndElement()
        {
            return _Fuehre(() => _Schreiber.WriteEndElement());
        }

        public FehlerObjekt EndDocumentAndClose()
        {
            return _Fuehre(() =>
            {
                _Schreiber.WriteEndDocument();
                _Schreiber.Close();
                // The field is cleared so that a later ErstelleDatei can start a new file on the
                // same instance.
                _Schreiber = null;
            });
        }

        private static FehlerObjekt _Fuehre(Action schritt)
        {
            try
            {
                schritt();
                return new FehlerObjekt();
            }
            catch (Exception ausnahme)
            {
                // Only the exception message is kept; its type and stack trace are dropped. A
                // success returns the parameterless FehlerObjekt.
                return new FehlerObjekt(ausnahme.Message);
            }
        }
    }
}
