/*
 * Reads one XML import file as a stream of nodes and forwards each node to an ITdImportierer.
 * Element starts select a section, text and CDATA carry field values, and end elements close
 * sections. _ImportiereDieAktuelleDatei fixes the order for each file: initialise the importer,
 * read the whole file, then store what was collected under the file name. The file name and server
 * parameter come from the base class.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class TdDateiImportierer : DateiImportiererBasis, ITdDateiImportierer
    {
        private readonly ITdImportierer _TdImportierer;
        private readonly IXmlLeser _XmlLeser;

        public TdDateiImportierer()
            : this(new TdImportierer(), new XmlLeser(), new DateiBasisOperationen(), new VerzeichnisBasisOperationen())
        {
        }

        /// <summary>
        /// Opens a file with the system default encoding. Because it is a protected field, a
        /// subclass can replace how readers are created.
        /// </summary>
        protected Func<string, StreamReader> _ErzeugeStreamReader = dateiname
            => new StreamReader(File.OpenRead(dateiname), Encoding.Default);

        protected TdDateiImportierer(ITdImportierer tdImportierer, IXmlLeser xmlLeser,
            IDateiBasisOperationen dateiBasisOperationen,
            IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
            : base(dateiBasisOperationen,
                verzeichnisBasisOperationen)
        {
            _TdImportierer = tdImportierer;
            _XmlLeser = xmlLeser;
            _Dateiendung = ".XML";
        }

        protected override void _ImportiereDieAktuelleDatei()
        {
            // Initialising first clears the lists collected for the previous file, so the data
            // stored at the end belongs to this file only.
            _TdImportierer.Initialisiere(_ServerParameter);
            _LiesXml(_Dateiname);
            _TdImportierer.SpeichereImportdaten(_Dateiname);
        }

        private void _LiesXml(string dateiname)
        {
            // Holds the upper-cased name of the last opened element. It is not cleared on end
            // elements, so any text is credited to the most recently opened element.
            var bisherigerName = string.Empty;
            using (XmlReader reader = _XmlLeser.Create(dateiname))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // The element name is passed on unchanged, so section names such as
                            // ARTIKEL must appear in upper case in the file. Field names match in
                            // any case because of the ToUpper below.
                            _TdImportierer.StarteVerarbeitungFuer(reader.Name);
                            bisherigerName = reader.Name.ToUpper();
                            break;

                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            _TdImportierer.Verarbeite(bisherigerName, reader.Value);
                            break;

                        case XmlNodeType.ProcessingInstruction:
                            // For a processing instruction, the name is its target and the value
                            // is its content.
                            _TdImportierer.Verarbeite(reader.Name, reader.Value);
                            break;

                        case XmlNodeType.EndElement:
                            _TdImportierer.BeendeVerarbeitungFuer(reader.Name);
                            break;

                        // Attributes are not read; only element text, CDATA and processing
                        // instructions reach the importer.
                        case XmlNodeType.Attribute:
                            break;
                        case XmlNodeType.EndEntity:
                            break;
                        case XmlNodeType.XmlDeclaration:
                            break;
                    }
                }
            }
        }
    }
}
