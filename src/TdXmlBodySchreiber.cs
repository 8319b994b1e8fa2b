/*
 * Writes the BODY element of the TD sales report XML. It writes one SLSRPT block for each entry
 * from ErmittleFilialen, holding report number, report date, date range, branch ILN, and a
 * POSITIONS list of that branch's bookings. Every writer call returns a FehlerObjekt, and its
 * errors are merged into _Fehler from the base class. Writing carries on after errors, and all
 * problems come back together at the end.
 */
using Implementationen.EDI;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using System;
using System.Linq;

namespace Implementationen
{
    public class TdXmlBodySchreiber : TdXmlSchreiberBasis, ITdXmlBodySchreiber
    {
        public FehlerObjekt SchreibeBody(IXmlDateiSchreiber xmlDateiSchreiber, TdSalesReportAuswertungsdaten daten)
        {
            // The shared _Fehler must be set before any _ErgaenzeFehler call, because the base
            // class adds to it without a null check.
            _Fehler = new FehlerObjekt();
            _ErgaenzeFehler(xmlDateiSchreiber.WriteStartElement("BODY"));

            var filialen = daten.ErmittleFilialen();
            // The counter starts at 1 and rises once per branch, so each SLSRPT gets its own
            // number next to DokumentNummer.
            int index = 1;
            foreach (TdSalesReportExportArtikel artikel in filialen)
            {
                _ErgaenzeFehler(xmlDateiSchreiber.WriteStartElement("SLSRPT"));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("RptNummer", daten.DokumentNummer + (index++)));
                // The report date is today's date at the time of writing, not a date from the
                // data.
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("RptDatum", DateTime.Now.Date.ToString("yyyyMMdd")));
                // Start and end dates are the earliest and latest booking date among that branch's
                // positions, formatted as yyyyMMdd.
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("StartDatum", _ErmittleStartdatum(daten, artikel.IlnFiliale)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("EndDatum", _ErmittleEnddatum(daten, artikel.IlnFiliale)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("ILNFiliale", artikel.IlnFiliale.KuerzeAuf(35)));
                _SchreibePositionen(xmlDateiSchreiber, daten, artikel.IlnFiliale);
                _ErgaenzeFehler(xmlDateiSchreiber.WriteEndElement());
            }

            _ErgaenzeFehler(xmlDateiSchreiber.WriteEndElement());
            return _Fehler;
        }

        private void _SchreibePositionen(IXmlDateiSchreiber xmlDateiSchreiber, TdSalesReportAuswertungsdaten daten, string ilnFiliale)
        {
            _ErgaenzeFehler(xmlDateiSchreiber.WriteStartElement("POSITIONS"));

            // Positions are matched to the branch by exact ILN string; a position whose ILN
            // matches no branch entry is never written.
            foreach (TdSalesReportExportArtikel artikel in daten.Positionen.Where(x => x.IlnFiliale == ilnFiliale))
            {
                _ErgaenzeFehler(xmlDateiSchreiber.WriteStartElement("SLSPOS"));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("Barcode", artikel.Barcode.KuerzeAuf(35)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("BestellNr", artikel.BestellNr.KuerzeAuf(25)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("Groesse", artikel.Groesse.KuerzeAuf(10)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("Laenge", artikel.Laenge.KuerzeAuf(10)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("VerkDatum", artikel.Buchungsdatum.ToString("yyyyMMdd")));
                // The time uses the 24-hour clock, so 14:05:09 becomes "140509".
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("VerkZeit", artikel.Buchungsdatum.ToString("HHmmss")));
                // Prices are written as whole hundredths, so 19.99 becomes "1999".
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("VKreg", _FormatierePreis(artikel.VkReg)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("VKeff", _FormatierePreis(artikel.VkEff)));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("Menge", artikel.Menge.ToString()));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("RedGrund", artikel.Redgru));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("VerkNr", artikel.VerkNr.ToString()));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteElementString("PosFunktion", artikel.PosFunction));
                _ErgaenzeFehler(xmlDateiSchreiber.WriteEndElement());

            }

            _ErgaenzeFehler(xmlDateiSchreiber.WriteEndElement());
        }

        private string _ErmittleStartdatum(TdSalesReportAuswertungsdaten daten, string ilnFiliale)
        {
            // Min and Max throw InvalidOperationException when no position has this ILN.
            return daten.Positionen.Where(x => x.IlnFiliale == ilnFiliale)
                .Min(y => y.Buchungsdatum)
                .ToString("yyyyMMdd");
        }

        private string _ErmittleEnddatum(TdSalesReportAuswertungsdaten daten, string ilnFiliale)
        {
            return daten.Positionen.Where(x => x.IlnFiliale == ilnFiliale)
                .Max(y => y.Buchungsdatum)
                .ToString("yyyyMMdd");
        }
    }
}
