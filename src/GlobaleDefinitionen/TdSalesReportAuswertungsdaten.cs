/*
 * Holds the header values and the positions of one report. ErmittleFilialen reduces the positions
 * to one per branch. The identity members inherited from AbbildungBasis return fixed values, so
 * instances carry no individual key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Implementationen.EDI;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Kopfdaten und Positionen eines TdSalesReport
    /// </summary>
    [DataContract]
    public class TdSalesReportAuswertungsdaten : AbbildungBasis
    {
        public string DokumentId;
        public string DokumentNummer;
        public string DokumentDatum;
        public string AbsenderId;
        public string EmpfaengerId;

        /// <summary>
        /// Die zu exportierenden Positionen
        /// </summary>
        public IList<TdSalesReportExportArtikel> Positionen { get; set; }

        /// <summary>
        /// Mandant
        /// </summary>
        public byte Mandant { get; set; }

        /// <summary>
        /// Liefert je Filiale die erste Position
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TdSalesReportExportArtikel> ErmittleFilialen()
        {
            // GroupBy keeps the order of first occurrence, so branches A, B, A yield the first A
            // position and then the first B position. Positions whose IlnFiliale is null form one
            // group of their own.
            return Positionen.GroupBy(x => x.IlnFiliale).Select(y => y.First());
        }

        public override string ToString()
        {
            return string.Format("DokumentId = {0}, DokumentNummer = {1}, DokumentDatum = {2}, AbsenderId = {3}, EmpfaengerId = {4}",
                DokumentId, DokumentNummer, DokumentDatum, AbsenderId, EmpfaengerId);
        }

        public override IComparable Kennzeichen
        {
            // Kennzeichen is always null and Schluessel is always the empty string, so every
            // instance reports the same identity.
            get { return null; }
        }

        public override object Schluessel
        {
            get { return string.Empty; }
        }

        public override string Bezeichnung
        {
            get { return string.Empty; }
        }
    }
}
