/*
 * Turns one parsed message into row objects: ErstelleOrderResponse for an order response,
 * ErstelleDespatchAdvice for a despatch advice. Each method walks the segments in order, keeping
 * one current position. LIN opens a new position and UNS closes it. Segments in between fill that
 * position, while the same segments outside a position fill the header. A final pass copies header
 * values such as currency, delivery date or order number into the positions. A value that is no
 * number or date throws InvalidDataException.
 */
using System;
using System.Globalization;
using System.IO;
using ElvoNex.Implementationen.Edifact.Import.OrdRsp;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Setzt eine gelesene Nachricht in die Zeilen um: ORDRSP in ordk/ordp, DESADV in dadk/dadp.
    /// Kopf: GLNs aus NAD (SU Lieferant, DP Lieferort, UC/BY Warenempfänger; ohne NAD+SU der
    /// Absender aus UNB), Nummer und Funktion aus BGM, Daten aus DTM, Auftragsnummern aus RFF (ON
    /// Händler, VN Lieferant), Währung aus CUX. Je LIN eine Position: EAN aus LIN, Katalognummer
    /// aus PIA, Menge aus QTY, Preise aus PRI (AAA netto, AAB brutto, AAE/INF Verkaufspreis),
    /// Termine aus DTM.
    /// </summary>
    public class EdifactNachrichtenUmsetzer
    {
        public OrderResponse ErstelleOrderResponse(EdifactNachricht nachricht)
        {
            // One timestamp serves as edit date; the UNB sender is the supplier GLN until a NAD+SU
            // replaces it.
            var jetzt = DatumsBereitsteller.Jetzt();
            var ergebnis = new OrderResponse
            {
                Kopf = new Ordk { Status = ElementStatus.Neu, ordk_status = 0, ordk_editdat = jetzt, ordk_gln_lieferant = nachricht.AbsenderGln }
            };
            var kopf = ergebnis.Kopf;
            Ordp position = null;
            string waehrung = null;

            foreach (var segment in nachricht.Segmente)
            {
                switch (segment.Kennzeichen)
                {
                    case "BGM":
                        kopf.ordk_auftragsnummer_lieferant = segment.Wert(1);
                        kopf.ordk_funktion = segment.Wert(2);
                        break;
                    case "DTM":
                        // Inside a position every DTM qualifier sets that position's date, and the
                        // last one wins. Outside a position only delivery qualifiers reach the
                        // header, so a document date 137 before the first LIN is ignored. _Datum
                        // runs first, so even an ignored DTM must hold a valid date.
                        var datum = _Datum(segment);
                        if (position != null)
                            position.ordp_liefertermin = datum;
                        else if (_IstLiefertermin(segment.Wert(0, 0)))
                            kopf.ordk_liefertermin = datum;
                        break;
                    case "RFF":
                        // Only a header-level ON reference is kept; ON inside a position is
                        // ignored here, unlike in the despatch advice.
                        if (segment.Wert(0, 0) == "ON" && position == null)
                            kopf.ordk_auftragsnummer_haendler = segment.Wert(0, 1);
                        break;
                    case "NAD":
                        // Supplier, delivery place and goods recipient are each set from their NAD
                        // qualifier; with several NAD of one qualifier, the last one wins.
                        _SetzeGln(segment, gln => kopf.ordk_gln_lieferant = gln, gln => kopf.ordk_gln_lieferort = gln, gln => kopf.ordk_gln_warenempfaenger = gln);
                        break;
                    case "CUX":
                        // Only the last CUX counts. Its currency code, component 1 of element 0,
                        // goes into both currencies of every position after the loop.
                        waehrung = segment.Wert(0, 1);
                        break;
                    case "LIN":
                        // The EAN is component 0 of element 2 because element 1 stays empty in
                        // LIN+1++ean:SRV. The position starts with the header delivery date known
                        // at this point.
                        position = new Ordp { Status = ElementStatus.Neu, ordp_status = 0, ordp_ean = segment.Wert(2, 0), ordp_liefertermin = kopf.ordk_liefertermin };
                        ergebnis.Positionen.Add(position);
                        break;
                    case "PIA":
                        // Only the first PIA of a position sets the catalogue number, taken from
                        // element 1, component 0.
                        if (position != null && string.IsNullOrEmpty(position.ordp_katalognr))
                            position.ordp_katalognr = segment.Wert(1, 0);
                        break;
                    case "QTY":
                        if (position != null)
                            position.ordp_menge = (int)_Zahl(segment, 0, 1);
                        break;
                    case "PRI":
                        if (position != null)
                            _SetzePreis(segment, position);
                        break;
                    case "UNS":
                        // Segments after UNS go to the header again; QTY, PRI and PIA there are
                        // ignored.
                        position = null;
                        break;
                }
            }

            foreach (var p in ergebnis.Positionen)
            {
                p.ordp_ek_waer = waehrung;
                p.ordp_vk_waer = waehrung;
                // Positions still without a date take the header date, which also covers a
                // delivery DTM that appeared only after UNS.
                p.ordp_liefertermin = p.ordp_liefertermin ?? kopf.ordk_liefertermin;
            }
            return ergebnis;
        }

        public DespatchAdvice ErstelleDespatchAdvice(EdifactNachricht nachricht)
        {
            var ergebnis = new DespatchAdvice
            {
                Kopf = new Dadk { Status = ElementStatus.Neu, dadk_status = 0, dadk_editdat = DatumsBereitsteller.Jetzt(), dadk_gln_lieferant = nachricht.AbsenderGln }
            };
            var kopf = ergebnis.Kopf;
            Dadp position = null;

            foreach (var segment in nachricht.Segmente)
            {
                switch (segment.Kennzeichen)
                {
                    case "BGM":
                        // BGM element 1 becomes the delivery note number and element 2 the message
                        // function.
                        kopf.dadk_lieferscheinnummer = segment.Wert(1);
                        kopf.dadk_funktion = segment.Wert(2);
                        break;
                    case "DTM":
                        var datum = _Datum(segment);
                        if (position != null)
                            position.dadp_nachlieferdatum = datum;
                        else if (_IstLiefertermin(segment.Wert(0, 0)))
                            kopf.dadk_lieferdatum = datum;
                        break;
                    case "RFF":
                        // ON before the first LIN is the header's customer order number, and
                        // inside a position it is that position's own; VN counts only at header
                        // level.
                        if (segment.Wert(0, 0) == "ON")
                        {
                            if (position != null)
                                position.dadp_auftragsnummer_kunde = segment.Wert(0, 1);
                            else
                                kopf.dadk_auftragsnummer_kunde = segment.Wert(0, 1);
                        }
                        else if (segment.Wert(0, 0) == "VN" && position == null)
                        {
                            kopf.dadk_auftragsnummer_lieferant = segment.Wert(0, 1);
                        }
                        break;
                    case "NAD":
                        // Only NAD+SU is used here; the delivery place and recipient actions
                        // discard their GLN.
                        _SetzeGln(segment, gln => kopf.dadk_gln_lieferant = gln, gln => { }, gln => { });
                        break;
                    case "LIN":
                        position = new Dadp { Status = ElementStatus.Neu, dadp_status = 0, dadp_ean = segment.Wert(2, 0) };
                        ergebnis.Positionen.Add(position);
                        break;
                    case "QTY":
                        if (position != null)
                            position.dadp_menge = _Zahl(segment, 0, 1);
                        break;
                    case "UNS":
                        position = null;
                        break;
                }
            }

            foreach (var p in ergebnis.Positionen)
                p.dadp_auftragsnummer_kunde = p.dadp_auftragsnummer_kunde ?? kopf.dadk_auftragsnummer_kunde;
            return ergebnis;
        }

        /// <summary>
        /// Liefer- und Versanddaten: 2 (gewünscht), 11 (Versand), 17 (erwartet), 35/69 (Lieferung
        /// bestätigt), 132 (Ankunft). Das Belegdatum 137 bestimmt keinen Termin.
        /// </summary>
        private static bool _IstLiefertermin(string qualifier)
        {
            return qualifier == "2" || qualifier == "11" || qualifier == "17" || qualifier == "35" || qualifier == "69" || qualifier == "132";
        }

        private static void _SetzeGln(EdifactSegment segment, Action<string> lieferant, Action<string> lieferort, Action<string> warenempfaenger)
        {
            // NAD element 0 is the qualifier and component 0 of element 1 the GLN. Other
            // qualifiers are ignored, and a missing GLN sets an empty string.
            var gln = segment.Wert(1, 0);
            switch (segment.Wert(0))
            {
                case "SU":
                    lieferant(gln);
                    break;
                case "DP":
                    lieferort(gln);
                    break;
                case "UC":
                case "BY":
                    warenempfaenger(gln);
                    break;
            }
        }

        private static void _SetzePreis(EdifactSegment segment, Ordp position)
        {
            // The price is parsed before the qualifier is checked, so even a PRI with an unused
            // qualifier must hold a valid number. For example, PRI+AAB:19,90 sets the gross EK to
            // 19.90.
            var preis = _Zahl(segment, 0, 1);
            switch (segment.Wert(0, 0))
            {
                case "AAA":
                    position.ordp_ek_netto = preis;
                    break;
                case "AAB":
                    position.ordp_ek_brutto = preis;
                    break;
                case "AAE":
                case "INF":
                    position.ordp_vk_soll = preis;
                    break;
            }
        }

        private static decimal _Zahl(EdifactSegment segment, int element, int komponente)
        {
            decimal zahl;
            // A comma is turned into a dot, so 12,5 and 12.5 both give 12.5. An empty or missing
            // component fails parsing and throws.
            var text = segment.Wert(element, komponente).Replace(',', '.');
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out zahl))
                throw new InvalidDataException($"{segment.Kennzeichen}: '{segment.Wert(element, komponente)}' ist keine Zahl.");
            return zahl;
        }

        /// <summary>
        /// DTM+Qualifier:Wert:Format mit den Formaten 102 (JJJJMMTT), 203 (JJJJMMTTHHMM) und 204
        /// (JJJJMMTTHHMMSS).
        /// </summary>
        private static DateTime _Datum(EdifactSegment segment)
        {
            // The value in component 1 is tried against all three patterns, whatever format code
            // component 2 names; that code only appears in the error message. Eight digits give
            // midnight, while twelve digits add hour and minute.
            var formate = new[] { "yyyyMMdd", "yyyyMMddHHmm", "yyyyMMddHHmmss" };
            DateTime datum;
            if (!DateTime.TryParseExact(segment.Wert(0, 1), formate, CultureInfo.InvariantCulture, DateTimeStyles.None, out datum))
                throw new InvalidDataException($"DTM: '{segment.Wert(0, 1)}' ist kein Datum (Format {segment.Wert(0, 2)}).");
            return datum;
        }
    }
}
