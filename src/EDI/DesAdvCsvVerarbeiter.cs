/*
 * Dispatches parsed CSV records by their first field to the ENV, HDR, PAC, LIN and CNT handlers
 * and builds the lists of headers and positions. State carries over between calls: the receiver
 * from ENV goes into each later header, and the current header and package number go into each
 * later position. Running counts and the quantity sum are checked when a CNT record arrives.
 * Records must therefore come in file order, and the running counts are never reset, so they cover
 * everything this instance has processed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    [DataContract]
    public class DesAdvCsvVerarbeiter : IDesAdvCsvVerarbeiter
    {
        private readonly IDesAdvCsvEnvelope _DesAdvCsvEnvelope;
        private readonly IDesAdvCsvHeader _DesAdvCsvHeader;
        private readonly IDesAdvCsvPackage _DesAdvCsvPackage;
        private readonly IDesAdvCsvLine _DesAdvCsvLine;
        private readonly IDesAdvCsvControl _DesAdvCsvControl;
        private DesAdvKopf _AktDesAdvKopf;

        /// <summary>
        /// Holds the record being processed; every handler reads from this field rather than
        /// getting the record as an argument.
        /// </summary>
        private string[] _Elemente;

        /// <summary>
        /// Running totals for the control check, plus the header counter; Nummer is also the
        /// one-based index of the current header in DesAdvKoepfe.
        /// </summary>
        internal int AnzahlDerZeilen;
        internal int AnzahlDerArtikelpositionen;
        internal int AnzahlDerPakete;
        internal int GesamtMenge;
        internal int Nummer;

        internal string Receiver;
        internal string PaketNummer;

        [DataMember]
        public IList<DesAdvKopf> DesAdvKoepfe { get; set; }

        [DataMember]
        public IList<DesAdvPosition> DesAdvPositionen { get; set; }

        [DataMember]
        public string Dateiname { get; set; }

        public DesAdvCsvVerarbeiter()
        {
            _DesAdvCsvEnvelope = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvEnvelope>();
            _DesAdvCsvHeader = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvHeader>();
            _DesAdvCsvPackage = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvPackage>();
            _DesAdvCsvLine = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvLine>();
            _DesAdvCsvControl = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvControl>();
            DesAdvKoepfe = new List<DesAdvKopf>();
            DesAdvPositionen = new List<DesAdvPosition>();
        }

        public DesAdvCsvVerarbeiter(IDesAdvCsvEnvelope desAdvCsvEnvelope, IDesAdvCsvHeader desAdvCsvHeader, IDesAdvCsvPackage desAdvCsvPackage, IDesAdvCsvLine desAdvCsvLine, IDesAdvCsvControl desAdvCsvControl)
        {

            _DesAdvCsvEnvelope = desAdvCsvEnvelope;
            _DesAdvCsvHeader = desAdvCsvHeader;
            _DesAdvCsvPackage = desAdvCsvPackage;
            _DesAdvCsvLine = desAdvCsvLine;
            _DesAdvCsvControl = desAdvCsvControl;

            DesAdvKoepfe = new List<DesAdvKopf>();
            DesAdvPositionen = new List<DesAdvPosition>();
        }

        public void FuegeHinzu(string[] elemente)
        {
            // Only a zero-length array is skipped. An empty CSV line split by the converter yields
            // one empty field, so it is counted and then ignored by the switch.
            if (_IstDerDatansatzLeer(elemente))
                return;
            _SpeichereDenAktuellenDatansatz(elemente);
            _AktualisiereDieAnzahlDerVerarbeitetenZeilen();
            _VerarbeiteDenAktuellenDatensatz();
        }

        private static bool _IstDerDatansatzLeer(string[] elemente)
        {
            return elemente.Length == 0;
        }

        private void _SpeichereDenAktuellenDatansatz(string[] elemente)
        {
            _Elemente = elemente;
        }

        private void _AktualisiereDieAnzahlDerVerarbeitetenZeilen()
        {
            AnzahlDerZeilen++;
        }

        private void _VerarbeiteDenAktuellenDatensatz()
        {
            // Unknown record tags fall through without an error, but they have already been
            // counted in AnzahlDerZeilen.
            switch (_Elemente[0])
            {
                case "ENV":
                    _VerarbeiteEnvelop();
                    break;
                case "HDR":
                    _VerarbeiteHeader();
                    break;
                case "PAC":
                    _VerarbeitePackage();
                    break;
                case "LIN":
                    _VerarbeiteLine();
                    break;
                case "CNT":
                    _VerarbeiteControl();
                    break;
            }
        }

        private void _VerarbeiteEnvelop()
        {
            // Receiver is taken over only after validation succeeds, so an ENV record that throws
            // leaves the previous receiver in place.
            _DesAdvCsvEnvelope.VerarbeiteDatensatz(_Elemente);
            _SpeichereDenEmpfaengerDaerDatei();
        }

        private void _SpeichereDenEmpfaengerDaerDatei()
        {
            Receiver = _DesAdvCsvEnvelope.Receiver;
        }

        private void _VerarbeiteHeader()
        {
            _AktDesAdvKopf = _DesAdvCsvHeader.VerarbeiteDatensatz(_Elemente);
            _AktualisiereDieAnzahlDerKoepfe();
            // A header takes the receiver of the latest ENV record, or null if none has come
            // before it.
            _TrageNummerUndDateinameUndEmpfaengerImKopfEin(_AktDesAdvKopf);
            DesAdvKoepfe.Add(_AktDesAdvKopf);
        }

        private void _AktualisiereDieAnzahlDerKoepfe()
        {
            // E.g. the second HDR in a file gets Nummer 2 and sits at index 1 of DesAdvKoepfe.
            Nummer++;
        }

        private void _TrageNummerUndDateinameUndEmpfaengerImKopfEin(DesAdvKopf dak)
        {
            dak.Nummer = Nummer;
            dak.Dateiname = Dateiname;
            dak.IlnDesKunden = Receiver;
        }

        private void _VerarbeitePackage()
        {
            // The PAC record is validated even before any header, but its values are kept only
            // once a header exists; until then PaketNummer stays null for the following positions.
            _DesAdvCsvPackage.VerarbeiteDatensatz(_Elemente);

            if (_GibtEsEinAktivesDesAdvKopfObjekt())
                _AktualisiereDieDatenAusDemPackage();
        }

        private void _AktualisiereDieDatenAusDemPackage()
        {
            PaketNummer = _DesAdvCsvPackage.PaketNummer;
            AnzahlDerPakete = _DesAdvCsvPackage.AnzahlDerPakete;
            // Relies on DesAdvKoepfe holding only the headers added here, so Nummer - 1 points to
            // the latest one; a later PAC overwrites the count of that same header.
            DesAdvKoepfe[Nummer - 1].AnzahlDerPakete = AnzahlDerPakete;
        }

        private bool _GibtEsEinAktivesDesAdvKopfObjekt()
        {
            return Nummer > 0;
        }

        private void _VerarbeiteLine()
        {
            // If the line fails validation, neither the position list nor the counters change.
            _FuegeDieAktuellePositionDerPositionslisteHinzu(_ErstelleEineNeueDesAdvPosition());
            _AktualisiereDieAnzahlDerDesAdvPositionen();
        }

        private void _AktualisiereDieAnzahlDerDesAdvPositionen()
        {
            AnzahlDerArtikelpositionen++;
        }

        private DesAdvPosition _ErstelleEineNeueDesAdvPosition()
        {
            // Positions before the first header get Nummer 0, and positions before the first
            // accepted PAC get a null package number.
            DesAdvPosition dap = _DesAdvCsvLine.VerarbeiteDatensatz(_Elemente);
            _TrageNummeUndPaketnummerBeiDerPositionEin(dap);
            _AktualisiereDieGesamtmenge(dap);
            if (_WennEsEinenAktuellenKopfGibtUndBeiDerPositionDieBestellnummerDesLieferantenFehlt(dap))
                _UebernehmeDieBestellnummerDesLieferantenAusDemKopf(dap);
            if (_WennEsEinenAktuellenKopfGibtUndBeiDerPositionDieBestellnummerDesKundenFehlt(dap))
                _UebernehmeDieBestellnummerDesKundenAusDemKopf(dap);
            return dap;
        }

        private bool _WennEsEinenAktuellenKopfGibtUndBeiDerPositionDieBestellnummerDesLieferantenFehlt(DesAdvPosition dap)
        {
            // With DesAdvCsvHeader the header's order numbers are never null. The copy therefore
            // happens whenever the position's own number is empty and a header exists, and it may
            // copy an empty string.
            return string.IsNullOrEmpty(dap.AuftragsnummerDesLieferanten) && _AktDesAdvKopf != null && _AktDesAdvKopf.BestellnummerDesLieferanten != null;
        }

        private void _UebernehmeDieBestellnummerDesLieferantenAusDemKopf(DesAdvPosition dap)
        {
            if (dap != null)
            {
                dap.AuftragsnummerDesLieferanten = _AktDesAdvKopf.BestellnummerDesLieferanten;
            }
        }

        private bool _WennEsEinenAktuellenKopfGibtUndBeiDerPositionDieBestellnummerDesKundenFehlt(DesAdvPosition dap)
        {
            return string.IsNullOrEmpty(dap.AuftragsnummerDesKunden) && _AktDesAdvKopf != null && _AktDesAdvKopf.BestellnummerDesLieferanten != null;
        }

        private void _UebernehmeDieBestellnummerDesKundenAusDemKopf(DesAdvPosition dap)
        {
            dap.AuftragsnummerDesKunden = _AktDesAdvKopf.BestellnummerDesKunden;
        }

        private void _AktualisiereDieGesamtmenge(DesAdvPosition dap)
        {
            GesamtMenge += dap.Menge;
        }

        private void _TrageNummeUndPaketnummerBeiDerPositionEin(DesAdvPosition dap)
        {
            dap.Nummer = Nummer;
            dap.PaketNummer = PaketNummer;
        }

        private void _FuegeDieAktuellePositionDerPositionslisteHinzu(DesAdvPosition dap)
        {
            DesAdvPositionen.Add(dap);
        }

        private void _VerarbeiteControl()
        {
            _DesAdvCsvControl.VerarbeiteDatensatz(_Elemente);
            _StimmtDieArtikelanzahlUeberein();
            _StimmtDieGesamtmengeUeberein();
        }
        private void _StimmtDieArtikelanzahlUeberein()
        {
            // Compares against all LIN records this instance has processed so far, not per header;
            // e.g. a CNT after five LIN lines spread over two headers must state 5.
            if (AnzahlDerArtikelpositionen != _DesAdvCsvControl.ArtikelAnzahl)
                throw new ArgumentException(StaticsResourcen.Resourcen["DieAnzahlArtikelImCntIstFalsch"]);
        }
        private void _StimmtDieGesamtmengeUeberein()
        {
            // The sum of all position quantities is checked in the same cumulative way.
            if (GesamtMenge != _DesAdvCsvControl.GesamtMenge)
                throw new ArgumentException(StaticsResourcen.Resourcen["DieGesamtmengeImCntIstFalsch"]);
        }
    }
}
