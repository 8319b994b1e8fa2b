/*
 * Turns each requested order into an XML order file and then flags the order as ordered.
 * FuehreBestellungDurch loops over the numbers and shields each one from the others. _Bestelle
 * loads the header (bkop), positions (bpar), quantities (bpag) and supplier and builds the file
 * path in the transfer directory. _SchreibeDatei then writes the document through a fresh
 * IXmlDateiSchreiber. The order is marked only after its file was written without error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElvoNex;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace Implementationen.Buchungen
{
    /// <summary>
    /// Bestellt Aufträge beim Lieferanten: je Auftrag eine XML-Datei
    /// Bestellung_&lt;bestnr&gt;_&lt;yyyyMMddHHmmss&gt;.xml im Unterordner Bestellung des
    /// Transferpfads (Option 5002) mit Kopf (Auftrag, Lieferant mit ILN, Bestelleigenschaft,
    /// Lieferort, Datum) und je Auftragsposition (bpar) den Mengen und EK je Filiale und Größe
    /// (bpag); danach ist der Auftrag als bestellt vermerkt (bkop_bestellt, bkop_bestelldatum).
    /// </summary>
    public class LieferantenBestellungImplementation : ILieferantenBestellungService
    {
        private readonly IBkopService _BkopService;
        private readonly IBparService _BparService;
        private readonly IBpagService _BpagService;
        private readonly ILiefService _LiefService;
        private readonly ITransferPfadErmittlerBasis _TransferPfadErmittler;
        private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        /// <summary>
        /// This is a factory rather than a writer, because _SchreibeDatei creates a new writer for
        /// every order and no file state carries over between orders.
        /// </summary>
        private readonly Func<IXmlDateiSchreiber> _ErzeugeXmlDateiSchreiber;

        /// <summary>
        /// Default wiring with the concrete services, the transfer path below the Bestellung
        /// subfolder and a new XmlDateiSchreiber per call.
        /// </summary>
        public LieferantenBestellungImplementation()
            : this(new BkopImplementation(), new BparImplementation(), new BpagImplementation(), new LiefImplementation(),
                   new LieferantenBestellungTransferPfadErmittler(), new VerzeichnisBasisOperationen(), () => new XmlDateiSchreiber())
        {
        }

        public LieferantenBestellungImplementation(IBkopService bkopService, IBparService bparService, IBpagService bpagService, ILiefService liefService,
            ITransferPfadErmittlerBasis transferPfadErmittler, IVerzeichnisBasisOperationen verzeichnisBasisOperationen, Func<IXmlDateiSchreiber> erzeugeXmlDateiSchreiber)
        {
            _BkopService = bkopService;
            _BparService = bparService;
            _BpagService = bpagService;
            _LiefService = liefService;
            _TransferPfadErmittler = transferPfadErmittler;
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
            _ErzeugeXmlDateiSchreiber = erzeugeXmlDateiSchreiber;
        }

        public FehlerObjekt FuehreBestellungDurch(ServerParameter parameter, List<int> bestellnummern)
        {
            var fehler = new FehlerObjekt();
            // A null list is treated as empty and yields no errors.
            foreach (int bestellnummer in bestellnummern ?? new List<int>())
            {
                try
                {
                    fehler.AddRange(_Bestelle(parameter, bestellnummer));
                }
                catch (Exception e)
                {
                    // An exception in one order is logged and turned into an error text for that
                    // number, and the loop goes on with the next number.
                    LogSchreiber.SchreibeException(e, parameter.UserId, "Bestellung");
                    fehler.Add("Der Auftrag " + bestellnummer + " konnte nicht bestellt werden: " + e.Message);
                }
            }
            return fehler;
        }

        private FehlerObjekt _Bestelle(ServerParameter parameter, int bestellnummer)
        {
            Bkop bkop = _BkopService.HoleBkopFuerBestellnummer(parameter, bestellnummer);
            // An unknown order number ends this order with an error before anything is written.
            if (bkop == null)
            {
                return new FehlerObjekt("Auftrag " + bestellnummer + " nicht gefunden.");
            }

            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bpar_bestnr", bestellnummer);
            // The positions are sorted by running number, so the POSITION elements follow
            // bpar_lfd_nr in ascending order.
            var positionen = _BparService.HoleAlleFuerFilter(parameter, filter).OrderBy(p => p.bpar_lfd_nr).ToList();
            var mengen = _BpagService.HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bpag_bestnr", bestellnummer)).ToList();
            // At least one quantity above zero is needed. An order with no bpag rows, or with only
            // zero or negative ones, is reported and is neither written nor marked.
            if (!mengen.Any(m => m.bpag_menge > 0))
            {
                return new FehlerObjekt("Der Auftrag " + bestellnummer + " enthält keine Mengen.");
            }
            // When no supplier matches bkop_key_lief, the supplier stays null and its name and ILN
            // are written as empty elements.
            Lief lieferant = _LiefService.HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "lief_key_lief", bkop.bkop_key_lief)).FirstOrDefault();

            string pfad = _TransferPfadErmittler.ErmittleTransferPfad(parameter);
            // For order 4711 the file is named Bestellung_4711_ followed by the current time as a
            // 14-digit yyyyMMddHHmmss stamp, which keeps repeated files of one order apart.
            string datei = _VerzeichnisBasisOperationen.Combine(pfad, "Bestellung_" + bestellnummer + "_" + DatumsBereitsteller.Jetzt().ToString("yyyyMMddHHmmss") + ".xml");

            FehlerObjekt fehler = _SchreibeDatei(parameter, datei, bkop, lieferant, positionen, mengen);
            // A file that failed leaves the order unmarked, so it can be ordered again in a later
            // run.
            if (fehler.HatFehler())
            {
                return fehler;
            }

            // The marking result replaces the writing errors, which are empty at this point. The
            // log entry is written even when the marking reports errors.
            fehler = _BkopService.MarkiereAlsBestellt(parameter, bkop);
            LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "Auftrag " + bestellnummer + " bestellt: " + datei, parameter.UserId, "Bestellung");
            return fehler;
        }

        private FehlerObjekt _SchreibeDatei(ServerParameter parameter, string datei, Bkop bkop, Lief lieferant, IList<Bpar> positionen, IList<Bpag> mengen)
        {
            IXmlDateiSchreiber schreiber = _ErzeugeXmlDateiSchreiber();
            var fehler = schreiber.ErstelleDatei(parameter, datei);
            // If the file cannot be created, nothing is written and that error is returned at
            // once.
            if (fehler.HatFehler())
            {
                return fehler;
            }

            // From here on, the errors of each write are appended and writing goes on, so one
            // failing element does not stop the rest of the document.
            fehler.AddRange(schreiber.WriteStartElement("BESTELLUNG"));
            fehler.AddRange(schreiber.WriteStartElement("KOPF"));
            fehler.AddRange(schreiber.WriteElementString("BESTNR", bkop.bkop_bestnr.ToString(CultureInfo.InvariantCulture)));
            fehler.AddRange(schreiber.WriteElementString("AUFTRAGSNR", bkop.bkop_auftragsnr ?? string.Empty));
            fehler.AddRange(schreiber.WriteElementString("KEY_LIEF", bkop.bkop_key_lief.ToString(CultureInfo.InvariantCulture)));
            fehler.AddRange(schreiber.WriteElementString("LIEFERANT", lieferant?.lief_kurz ?? string.Empty));
            fehler.AddRange(schreiber.WriteElementString("LIEFERANT_ILN", lieferant?.lief_ilnummer ?? string.Empty));
            fehler.AddRange(schreiber.WriteElementString("BESTELLEIGENSCHAFT", bkop.bkop_beig ?? string.Empty));
            // A missing delivery branch key yields an empty LIEFERORT element.
            fehler.AddRange(schreiber.WriteElementString("LIEFERORT", bkop.bkop_key_fili_lieferort?.ToString(CultureInfo.InvariantCulture) ?? string.Empty));
            fehler.AddRange(schreiber.WriteElementString("DATUM", DatumsBereitsteller.Jetzt().ToString("yyyyMMdd")));
            fehler.AddRange(schreiber.WriteEndElement());

            fehler.AddRange(schreiber.WriteStartElement("POSITIONEN"));
            // Every position gets a POSITION element, even one without a positive quantity, which
            // is then written without MENGE children.
            foreach (Bpar position in positionen)
            {
                fehler.AddRange(schreiber.WriteStartElement("POSITION"));
                fehler.AddRange(schreiber.WriteElementString("LFDNR", position.bpar_lfd_nr.ToString(CultureInfo.InvariantCulture)));
                fehler.AddRange(schreiber.WriteElementString("KEY_AGRU", position.bpar_key_agru.ToString(CultureInfo.InvariantCulture)));
                fehler.AddRange(schreiber.WriteElementString("KEY_AAUS", position.bpar_key_aaus.ToString(CultureInfo.InvariantCulture)));
                fehler.AddRange(schreiber.WriteElementString("KATALOGNR", position.bpar_katalognr ?? string.Empty));
                fehler.AddRange(schreiber.WriteElementString("WAEHRUNG", position.bpar_waer ?? string.Empty));
                fehler.AddRange(schreiber.WriteElementString("LIEFERTERMIN", position.bpar_liefzeit.ToString("yyyyMMdd")));
                // Quantities belong to a position through the running number. Only positive ones
                // are written, ordered by branch and then by size reference.
                foreach (Bpag menge in mengen.Where(m => m.bpag_lfd_nr == position.bpar_lfd_nr && m.bpag_menge > 0).OrderBy(m => m.bpag_key_fili).ThenBy(m => m.bpag_pos_ref))
                {
                    fehler.AddRange(schreiber.WriteStartElement("MENGE"));
                    fehler.AddRange(schreiber.WriteElementString("FILIALE", menge.bpag_key_fili.ToString(CultureInfo.InvariantCulture)));
                    fehler.AddRange(schreiber.WriteElementString("POSREF", menge.bpag_pos_ref.ToString(CultureInfo.InvariantCulture)));
                    // decimal.ToInt32 drops the fraction, so a quantity of 2.5 is written as 2.
                    fehler.AddRange(schreiber.WriteElementString("ANZAHL", decimal.ToInt32(menge.bpag_menge).ToString(CultureInfo.InvariantCulture)));
                    // The EK is written with two decimals and a dot, so 12.5 becomes 12.50.
                    fehler.AddRange(schreiber.WriteElementString("EK", menge.bpag_ek.ToString("0.00", CultureInfo.InvariantCulture)));
                    fehler.AddRange(schreiber.WriteEndElement());
                }
                fehler.AddRange(schreiber.WriteEndElement());
            }
            // Ends the document and closes the file, and the errors of this step join the others.
            fehler.AddRange(schreiber.EndDocumentAndClose());
            return fehler;
        }
    }
}
