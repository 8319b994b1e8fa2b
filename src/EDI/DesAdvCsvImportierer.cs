/*
 * Reads a DESADV CSV file line by line and feeds it to a processor. Each line goes through the
 * converter, which splits it at commas outside quotes, strips boundary quotes and replaces doubled
 * quotes. The resulting field array is passed to the processor's FuegeHinzu. After the last line,
 * the processor's header and position lists are taken over into this object. The stream field is
 * shared by opening, reading and closing, so one import must finish before the next begins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    [DataContract]
    public class DesAdvCsvImportierer : IDesAdvCsvImportierer
    {
        private readonly IImportStreamBereitsteller _ImportStreamBereitsteller;
        private readonly IDesAdvCsvVerarbeiter _DesAdvCsvVerarbeiter;
        private readonly IDesAdvCsvKonverter _DesAdvCsvKonverter;

        private string _Dateiname;

        private TextReader _ImportStream;

        [DataMember]
        public IList<DesAdvKopf> DesAdvKoepfe { get; set; }

        [DataMember]
        public IList<DesAdvPosition> DesAdvPositionen { get; set; }

        /// <summary>
        /// The parameterless constructor obtains the collaborators from the factories instead of
        /// taking them as arguments.
        /// </summary>
        public DesAdvCsvImportierer()
        {
            _ImportStreamBereitsteller = ObjektFabrik.Erzeuge<IImportStreamBereitsteller>();
            _DesAdvCsvVerarbeiter = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvVerarbeiter>();
            _DesAdvCsvKonverter = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvKonverter>();
        }

        public DesAdvCsvImportierer(IImportStreamBereitsteller importStreamBereitsteller, IDesAdvCsvVerarbeiter desAdvCsvVerarbeiter, IDesAdvCsvKonverter desAdvCsvKonverter)
        {
            _ImportStreamBereitsteller = importStreamBereitsteller;
            _DesAdvCsvVerarbeiter = desAdvCsvVerarbeiter;
            _DesAdvCsvKonverter = desAdvCsvKonverter;
        }

        /// <summary>
        /// Importiert die als Parameter übergebene Datei
        /// </summary>
        /// <param name="dateiname">Datei, die importiert werden soll</param>
        public void ImportiereDatei(string dateiname)
        {
            try
            {
                // The file name is handed to the processor before reading, so each header created
                // during this import can carry it.
                _SpeichereDenDateinamen(dateiname);

                _OeffneDieDateiFuerDenImport();
                _ImportiereDieDatei();
                _SchliesseDieDatei();

                _SpeichereDasErgebnisVomVerarbeiterFuerDieWeitereVerarbeitung();
            }
            catch (Exception)
            {
                // On any failure the stream is closed and the exception rethrown unchanged, so the
                // result lists here are not updated for a failing file.
                _SchliesseDieDatei();
                throw;
            }
        }

        private void _SpeichereDenDateinamen(string dateiname)
        {
            _Dateiname = dateiname;
            _DesAdvCsvVerarbeiter.Dateiname = _Dateiname;
        }

        private void _OeffneDieDateiFuerDenImport()
        {
            _ImportStream = _ImportStreamBereitsteller.OeffneDatei(_Dateiname, null);
        }

        private void _ImportiereDieDatei()
        {
            // Reading stops at the first null from ReadLine, which marks the end of the stream;
            // empty lines are still processed.
            for (string zeile = _LiesEineZeileAusDerDatei(); zeile != null; zeile = _LiesEineZeileAusDerDatei())
            {
                _VerarbeiteEineZeile(zeile);
            }
        }

        private void _SchliesseDieDatei()
        {
            if (_ImportStream != null)
            {
                _ImportStream.Close();
            }
        }

        private void _VerarbeiteEineZeile(string zeile)
        {
            var elemente = _ZerlegeDenGelesenenSatzInSeineElemente(zeile);
            // The split fields are changed in place, so the array passed on holds the unquoted
            // values.
            _BearbeiteDieAnfuehrungszeichenFuerDieWeitereVerarbeitung(elemente);
            _SpeichereDieElementeInDenObjektListen(elemente);
        }

        private void _SpeichereDieElementeInDenObjektListen(string[] elemente)
        {
            _DesAdvCsvVerarbeiter.FuegeHinzu(elemente);
        }

        private string[] _ZerlegeDenGelesenenSatzInSeineElemente(string zeile)
        {
            return _DesAdvCsvKonverter.ZerlegeDatensatzInEinzelneFelder(zeile);
        }

        private void _BearbeiteDieAnfuehrungszeichenFuerDieWeitereVerarbeitung(IList<string> elemente)
        {
            if (_IstDieListeLeer(elemente))
                return;
            _BearbeiteAlleElemente(elemente);
        }

        private void _BearbeiteAlleElemente(IList<string> elemente)
        {
            for (int ze = 0; ze < elemente.Count; ze++)
            {
                // Boundary quotes are removed first, then each pair of double quotes becomes a
                // single ´ character; e.g. "Levi""s" becomes Levi""s and then Levi´s.
                elemente[ze] = _DesAdvCsvKonverter.EntferneAnfuehrungszeichenAnDenElementGrenzen(elemente[ze]);
                elemente[ze] = _DesAdvCsvKonverter.TauscheDoppeltesAnfuehrungszeichenInnerhalbEinesElementesAus(elemente[ze]);
            }
        }

        private static bool _IstDieListeLeer(ICollection<string> elemente)
        {
            return elemente == null || elemente.Count == 0;
        }

        private string _LiesEineZeileAusDerDatei()
        {
            return _ImportStream.ReadLine();
        }

        private void _SpeichereDasErgebnisVomVerarbeiterFuerDieWeitereVerarbeitung()
        {
            // Copies the list references from the processor; with DesAdvCsvVerarbeiter those lists
            // are created once per processor and keep growing if the same instance imports another
            // file.
            DesAdvKoepfe = _DesAdvCsvVerarbeiter.DesAdvKoepfe;
            DesAdvPositionen = _DesAdvCsvVerarbeiter.DesAdvPositionen;
        }
    }
}
