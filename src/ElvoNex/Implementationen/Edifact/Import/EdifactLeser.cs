/*
 * Parses the text of an EDIFACT interchange into its messages in three passes. _LiesTrennzeichen
 * takes the separators from an optional UNA. _ZerlegeInSegmente splits the rest into segments of
 * elements and components, honouring the release character. _BildeNachrichten groups the segments
 * between UNB and UNZ into messages and checks counts and references. The separators are instance
 * fields that each Lies call resets first, so calls on one instance must not overlap. Any
 * structural problem ends the read with an InvalidDataException naming the 1-based segment number.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Liest eine EDIFACT-Übertragung: optional UNA (die Trennzeichen), UNB, eine oder mehrere
    /// Nachrichten UNH ... UNT, UNZ. Ohne UNA gelten ":+.? '". Ein Zeichen hinter dem
    /// Freigabezeichen gilt als Text. Geprüft werden die Segmentkennzeichen, die Segmentzahl in
    /// UNT, die Nachrichtenzahl in UNZ und die Referenzen von UNH/UNT und UNB/UNZ.
    /// </summary>
    public class EdifactLeser : IEdifactLeser
    {
        /// <summary>
        /// A tag is one capital letter followed by two capitals or digits, so UNH passes while unh,
        /// UN or UNHX fail.
        /// </summary>
        private static readonly Regex _Kennzeichen = new Regex("^[A-Z][A-Z0-9]{2}$");

        private char _KomponentenTrenner = ':';
        private char _ElementTrenner = '+';
        private char _Freigabe = '?';
        private char _SegmentEnde = '\'';

        public IList<EdifactNachricht> Lies(string text)
        {
            // A null text reads as empty, which later fails with the UNB error. A leading byte
            // order mark is dropped so that a file saved with one still starts with UNA or UNB.
            text = (text ?? string.Empty).TrimStart('\uFEFF');
            text = _LiesTrennzeichen(text);
            var segmente = _ZerlegeInSegmente(text);
            return _BildeNachrichten(segmente);
        }

        private string _LiesTrennzeichen(string text)
        {
            // The defaults are restored on every call so that a file without UNA is not read with
            // the separators of a previous file.
            _KomponentenTrenner = ':';
            _ElementTrenner = '+';
            _Freigabe = '?';
            _SegmentEnde = '\'';
            if (!text.StartsWith("UNA"))
                return text;
            if (text.Length < 9)
                throw new InvalidDataException("Segment 1: UNA ist unvollständig.");

            // UNA holds its service characters at positions 3 to 8; positions 5 (decimal mark) and
            // 7 are not used here. Cutting off the nine characters makes UNB segment 1.
            _KomponentenTrenner = text[3];
            _ElementTrenner = text[4];
            _Freigabe = text[6];
            _SegmentEnde = text[8];
            return text.Substring(9);
        }

        private IList<EdifactSegment> _ZerlegeInSegmente(string text)
        {
            var segmente = new List<EdifactSegment>();
            var elemente = new List<IList<string>>();
            var komponenten = new List<string>();
            var wert = new StringBuilder();
            // rest records that the open segment already has content, including an escaped
            // character, even after wert was cleared at a separator.
            var rest = false;

            for (var i = 0; i < text.Length; i++)
            {
                var zeichen = text[i];
                // A space as release character switches escaping off. Otherwise the next character
                // is taken literally, so ?+ yields a plus inside the value instead of ending the
                // element; a release character as the very last character throws.
                if (zeichen == _Freigabe && _Freigabe != ' ')
                {
                    if (++i >= text.Length)
                        throw new InvalidDataException($"Segment {segmente.Count + 1}: Freigabezeichen am Dateiende.");
                    wert.Append(text[i]);
                    rest = true;
                }
                else if (zeichen == _KomponentenTrenner)
                {
                    komponenten.Add(wert.ToString());
                    wert.Clear();
                }
                else if (zeichen == _ElementTrenner)
                {
                    komponenten.Add(wert.ToString());
                    elemente.Add(komponenten);
                    komponenten = new List<string>();
                    wert.Clear();
                }
                else if (zeichen == _SegmentEnde)
                {
                    // The terminator closes the last component and element; the collected elements
                    // become a segment numbered by its position in the file.
                    komponenten.Add(wert.ToString());
                    elemente.Add(komponenten);
                    segmente.Add(_ErstelleSegment(elemente, segmente.Count + 1));
                    elemente = new List<IList<string>>();
                    komponenten = new List<string>();
                    wert.Clear();
                    rest = false;
                }
                else if ((zeichen == '\r' || zeichen == '\n') && wert.Length == 0 && elemente.Count == 0 && komponenten.Count == 0)
                {
                    // Zeilenumbrüche zwischen Segmenten gehören zu keinem Segment.
                }
                else
                {
                    // Everything else, including a line break once the segment has content, is
                    // value text; line breaks are skipped only while nothing of a segment has been
                    // gathered yet.
                    wert.Append(zeichen);
                    rest = true;
                }
            }

            // Leftover text after the last terminator, other than bare line breaks, means an
            // unterminated segment.
            if (rest || wert.Length > 0 || elemente.Count > 0)
                throw new InvalidDataException($"Segment {segmente.Count + 1}: das Segment ist nicht abgeschlossen.");
            return segmente;
        }

        private static EdifactSegment _ErstelleSegment(List<IList<string>> elemente, int nummer)
        {
            // The tag must be a first element with exactly one component, so UNH:1 yields an empty
            // tag and fails the pattern. The tag element is dropped, so Elemente index 0 is the
            // first data element.
            var kennzeichen = elemente[0].Count == 1 ? elemente[0][0] : string.Empty;
            if (!_Kennzeichen.IsMatch(kennzeichen))
                throw new InvalidDataException($"Segment {nummer}: ungültiges Segmentkennzeichen '{string.Join(":", elemente[0])}'.");
            return new EdifactSegment(kennzeichen, elemente.Skip(1).ToList());
        }

        private static IList<EdifactNachricht> _BildeNachrichten(IList<EdifactSegment> segmente)
        {
            // At least UNB and UNZ are required; the loop below only visits the segments between
            // them.
            if (segmente.Count < 2 || segmente[0].Kennzeichen != "UNB")
                throw new InvalidDataException("Segment 1: die Übertragung beginnt nicht mit UNB.");
            if (segmente[segmente.Count - 1].Kennzeichen != "UNZ")
                throw new InvalidDataException($"Segment {segmente.Count}: die Übertragung endet nicht mit UNZ.");

            var unb = segmente[0];
            var nachrichten = new List<EdifactNachricht>();
            EdifactNachricht nachricht = null;
            var referenz = string.Empty;
            var beginn = 0;

            for (var i = 1; i < segmente.Count - 1; i++)
            {
                var segment = segmente[i];
                if (segment.Kennzeichen == "UNH")
                {
                    if (nachricht != null)
                        throw new InvalidDataException($"Segment {i + 1}: UNH vor dem UNT der Nachricht {referenz}.");
                    // The type is the first component of UNH element 1. Sender and recipient GLN
                    // come from component 0 of UNB elements 1 and 2 and are copied into every
                    // message. The reference is UNH element 0.
                    nachricht = new EdifactNachricht { Typ = segment.Wert(1, 0), AbsenderGln = unb.Wert(1, 0), EmpfaengerGln = unb.Wert(2, 0) };
                    referenz = segment.Wert(0);
                    beginn = i;
                }
                else if (segment.Kennzeichen == "UNT")
                {
                    if (nachricht == null)
                        throw new InvalidDataException($"Segment {i + 1}: UNT ohne UNH.");
                    int anzahl;
                    // The count includes UNH and UNT themselves. With UNH at index 1, BGM at 2 and
                    // UNT at 3, the count is 3 - 1 + 1 = 3, so UNT+3+ref passes. The reference in
                    // UNT element 1 must equal the UNH reference.
                    if (!int.TryParse(segment.Wert(0), out anzahl) || anzahl != i - beginn + 1)
                        throw new InvalidDataException($"Segment {i + 1}: UNT der Nachricht {referenz} nennt {segment.Wert(0)} Segmente, es sind {i - beginn + 1}.");
                    if (segment.Wert(1) != referenz)
                        throw new InvalidDataException($"Segment {i + 1}: UNT nennt die Referenz {segment.Wert(1)}, UNH {referenz}.");
                    nachrichten.Add(nachricht);
                    nachricht = null;
                }
                else if (nachricht == null)
                {
                    throw new InvalidDataException($"Segment {i + 1}: {segment.Kennzeichen} steht außerhalb einer Nachricht.");
                }
                else
                {
                    nachricht.Segmente.Add(segment);
                }
            }

            var unz = segmente[segmente.Count - 1];
            if (nachricht != null)
                throw new InvalidDataException($"Segment {segmente.Count}: die Nachricht {referenz} endet ohne UNT.");
            // The message count is compared as text, so UNZ+2 matches two messages while 02 does
            // not. UNZ element 1 must equal UNB element 4, the interchange reference.
            if (unz.Wert(0) != nachrichten.Count.ToString())
                throw new InvalidDataException($"Segment {segmente.Count}: UNZ nennt {unz.Wert(0)} Nachrichten, es sind {nachrichten.Count}.");
            if (unz.Wert(1) != unb.Wert(4))
                throw new InvalidDataException($"Segment {segmente.Count}: UNZ nennt die Referenz {unz.Wert(1)}, UNB {unb.Wert(4)}.");
            return nachrichten;
        }
    }
}
