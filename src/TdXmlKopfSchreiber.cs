/*
 * Writes the HEADER element of the report XML from the header fields of
 * TdSalesReportAuswertungsdaten and returns the writer errors it gathers.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public class TdXmlKopfSchreiber : TdXmlSchreiberBasis, ITdXmlKopfSchreiber
    {
        /// <summary>
        /// Schreibt die rechnungsKopf-Daten
        /// </summary>
        /// <param name="xmlDateiSchreiber"></param>
        /// <param name="daten"></param>
        /// <returns></returns>
        public FehlerObjekt SchreibeKopf(IXmlDateiSchreiber xmlDateiSchreiber, TdSalesReportAuswertungsdaten daten)
        {
            // A missing writer returns an error at once and leaves _Fehler untouched.
            if (xmlDateiSchreiber == null)
                return new FehlerObjekt("Kein XmlDateiSchreiber bei SchreibeKopf.", null);

            // _Fehler is reset on each call so that errors from an earlier header do not carry
            // over.
            _Fehler = new FehlerObjekt();
            // Each write result is passed to _ErgaenzeFehler and writing continues after a
            // failure. The final WriteEndElement closes HEADER, so the element order here is the
            // order in the file.
            _ErgaenzeFehler(xmlDateiSchreiber.WriteStartElement("HEADER"));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("DOKUMENTTYP", "SLSRPT"));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("DOKUMENTID", daten.DokumentId));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("DOKUMENTNUMMER", daten.DokumentNummer));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("DOKUMENTDATUM", daten.DokumentDatum));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("ABSENDERID", daten.AbsenderId));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("EMPFAENGERID", daten.EmpfaengerId));
            _ErgaenzeFehler(xmlDateiSchreiber.WriteEndElement());
            return _Fehler;
        }
    } // class TdXmlKopfSchreiber
}
