/*
 * Parses the semicolon-separated text of an invoice file into Invoice objects, one line after
 * another. A K line opens a new invoice with its head, and each following P line is added to the
 * invoice opened last. The order number of the last K line is kept across lines, so that positions
 * without their own order number inherit it. A malformed line throws InvalidDataException with its
 * 1-based line number, and so does a file without any K line, so a caller gets either at least one
 * invoice or an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact.Import.Invoic
{
    /// <summary>
    /// Liest eine Rechnungsdatei (IV*.ASC): Textzeilen mit Feldern, getrennt durch Semikolon.
    /// Ein Kopfsatz beginnt eine Rechnung, die Positionssätze darunter gehören zu ihr:
    /// <code>
    /// K;Rechnungsnummer;Rechnungsdatum (JJJJMMTT);GLN des Lieferanten;Bestellnummer
    /// P;EAN;Menge;Einzelpreis netto[;Bestellnummer]
    /// </code>
    /// Zahlen mit Dezimalpunkt; eine Position ohne eigene Bestellnummer erhält die des Kopfsatzes.
    /// Leere Zeilen zählen nicht.
    /// </summary>
    public class InvoicLeser : IInvoicLeser
    {
        private const char _Trenner = ';';

        public IList<Invoice> Lies(string inhalt)
        {
            var rechnungen = new List<Invoice>();
            // Holds the order number of the most recent head line, or null if that field was
            // blank; each K line replaces it, so a position can only inherit from its own head.
            string bestellnummer = null;
            // A null input is treated as an empty file and ends in the "no invoice" exception.
            // Windows line ends are turned into \n before splitting, so the line index matches the
            // physical lines of the file.
            var zeilen = (inhalt ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < zeilen.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(zeilen[i]))
                    continue;

                var felder = zeilen[i].Split(_Trenner);
                // Blank lines are skipped but still counted. For example, a K line, a blank line
                // and then a faulty P line reports "Zeile 3".
                var nummer = i + 1;
                switch (felder[0].Trim())
                {
                    case "K":
                        // A head line needs exactly five fields. One extra separator gives six
                        // fields and the message "6 Felder statt 5".
                        _PruefeAnzahl(felder, nummer, 5, 5);
                        bestellnummer = _Text(felder[4]);
                        rechnungen.Add(new Invoice
                        {
                            Kopf = new Invk
                            {
                                invk_rechnungsnummer = _Text(felder[1]),
                                invk_rechnungsdatum = _Datum(felder[2], nummer),
                                invk_gln_lieferant = _Text(felder[3]),
                                invk_editdat = DatumsBereitsteller.Jetzt(),
                                invk_status = 0,
                                Status = ElementStatus.Neu
                            }
                        });
                        break;
                    case "P":
                        if (rechnungen.Count == 0)
                            throw new InvalidDataException($"Zeile {nummer}: Position vor dem ersten Kopfsatz.");
                        // A position line has four fields, or five with its own order number.
                        _PruefeAnzahl(felder, nummer, 4, 5);
                        rechnungen[rechnungen.Count - 1].Positionen.Add(new Invp
                        {
                            invp_ean = _Text(felder[1]),
                            invp_menge = _Zahl(felder[2], nummer),
                            invp_preis = _Zahl(felder[3], nummer),
                            invp_auftragsnummer_kunde = felder.Length > 4 && !string.IsNullOrWhiteSpace(felder[4]) ? _Text(felder[4]) : bestellnummer,
                            invp_status = 0,
                            Status = ElementStatus.Neu
                        });
                        break;
                    default:
                        throw new InvalidDataException($"Zeile {nummer}: unbekannte Satzart '{felder[0]}'.");
                }
            }

            // This also catches a file that has only blank lines.
            if (rechnungen.Count == 0)
                throw new InvalidDataException("die Datei enthält keine Rechnung.");
            return rechnungen;
        }

        private static void _PruefeAnzahl(string[] felder, int nummer, int mindestens, int hoechstens)
        {
            if (felder.Length < mindestens || felder.Length > hoechstens)
                throw new InvalidDataException($"Zeile {nummer}: {felder.Length} Felder statt {(mindestens == hoechstens ? mindestens.ToString() : mindestens + " bis " + hoechstens)}.");
        }

        /// <summary>
        /// Trims the field and maps an empty result to null, so blank fields are stored as null and
        /// never as empty strings.
        /// </summary>
        private static string _Text(string feld)
        {
            var text = feld.Trim();
            return text.Length == 0 ? null : text;
        }

        private static DateTime _Datum(string feld, int nummer)
        {
            DateTime datum;
            // Only eight digits without separators are accepted, checked with the invariant
            // culture; a form with dashes or dots fails.
            if (!DateTime.TryParseExact(feld.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datum))
                throw new InvalidDataException($"Zeile {nummer}: '{feld}' ist kein Datum (JJJJMMTT).");
            return datum;
        }

        private static decimal _Zahl(string feld, int nummer)
        {
            decimal zahl;
            // Only a leading sign and a decimal point are allowed: "1.5" gives 1.5, while "1,5"
            // and "1,000.5" are rejected, because thousands separators and exponents are not
            // permitted.
            if (!decimal.TryParse(feld.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out zahl))
                throw new InvalidDataException($"Zeile {nummer}: '{feld}' ist keine Zahl.");
            return zahl;
        }
    }
}
