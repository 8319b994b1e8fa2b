/*
 * Imports one delivery-advice file and saves each advice it contains. Importiere clears the
 * error-report properties and keeps the bare file name and the server parameters. It has the CSV
 * importer read the file and the Wandler combine the heads and positions into DesAdv objects, then
 * processes them one by one. For each advice it records the head data for error reports and merges
 * it with an already stored advice that has the same Lieferant ILN and document id. It passes the
 * result to the Vervollstaendiger's two key methods and the key assigner, and finally saves it
 * through the mapper.
 */
using System.Collections.Generic;
using System.IO;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class DesAdvImportierer
    {
        /// <summary>
        /// These four properties describe the file and the advice being processed when an exception
        /// leaves Importiere, so a caller can report where the import stopped.
        /// </summary>
        public string AktuelleDesAdvDatei { get; set; }
        public string AktuelleLieferscheinNummer { get; set; }
        public string AktuellesLieferDatum { get; set; }
        public string AktuellerLieferant { get; set; }
        private readonly IDesAdvCsvImportierer _CsvImportierer;
        private readonly IDesAdvWandler _Wandler;
        private readonly IDesAdvAbgleicher _Abgleicher;
        private readonly IDesAdvMapper _Mapper;
        private readonly IDesAdvVervollstaendiger _Vervollstaendiger;
        private readonly IDesAdvSchluesselVergeber _Schluesselvergeber;
        private ServerParameter _AktuelleServerParameter;

        public DesAdvImportierer(IDesAdvCsvImportierer csvImportierer, IDesAdvWandler wandler, IDesAdvAbgleicher abgleicher,
                                 IDesAdvMapper mapper, IDesAdvVervollstaendiger vervollstaendiger, IDesAdvSchluesselVergeber schluesselvergeber)
        {
            _CsvImportierer = csvImportierer;
            _Schluesselvergeber = schluesselvergeber;
            _Vervollstaendiger = vervollstaendiger;
            _Mapper = mapper;
            _Abgleicher = abgleicher;
            _Wandler = wandler;
        }

        public DesAdvImportierer()
        {
            _CsvImportierer = DesAdvObjektFabrik.Erzeuge<IDesAdvCsvImportierer>();
            _Vervollstaendiger = DesAdvObjektFabrik.Erzeuge<IDesAdvVervollstaendiger>();
            _Mapper = DesAdvObjektFabrik.Erzeuge<IDesAdvMapper>();
            _Abgleicher = DesAdvObjektFabrik.Erzeuge<IDesAdvAbgleicher>();
            _Wandler = DesAdvObjektFabrik.Erzeuge<IDesAdvWandler>();
            _Schluesselvergeber = DesAdvObjektFabrik.Erzeuge<IDesAdvSchluesselVergeber>();
        }

        public void Importiere(ServerParameter parameter, string dateiname)
        {
            // Cleared first so that values from an earlier call on the same instance are not
            // reported for this file.
            _SetzeAlleFelderFuerEineFehlermeldungInFoxProZurueck();

            // Only the name part is kept: for a path such as D:\edi\a.csv the property holds
            // a.csv.
            AktuelleDesAdvDatei = Path.GetFileName(dateiname);
            _AktuelleServerParameter = parameter;
            IEnumerable<DesAdv> desAdvs = _ImportiereDatei(dateiname);

            foreach (DesAdv desAdv in desAdvs)
                _Verarbeite(desAdv);
        }

        private IEnumerable<DesAdv> _ImportiereDatei(string dateiname)
        {
            _CsvImportierer.ImportiereDatei(dateiname);
            // The Wandler reads the heads and positions that the CSV importer holds after
            // ImportiereDatei, so the read has to happen before this call.
            return _Wandler.WandleImportdaten(_CsvImportierer.DesAdvKoepfe, _CsvImportierer.DesAdvPositionen);
        }

        /// <param name="desAdv">Ein neuer oder bestehender Datensatz</param>
        private void _Verarbeite(DesAdv desAdv)
        {
            // Recorded before any other step so that, if a later step throws, the properties name
            // this advice rather than the previous one.
            _HalteDieAktuellenLieferscheindatenFuerSpaetereFehlermeldungenFest(desAdv);
            DesAdv zuSpeichernderDesAdv = _GleicheImportdatenMitGespeichertenDatenAb(desAdv);
            _TrageSchluesselEin(zuSpeichernderDesAdv);
            // The key assigner returns the advice to save, and that returned object replaces the
            // local reference before saving.
            zuSpeichernderDesAdv = _Schluesselvergeber.TrageGueltigeSchluesselwerteEin(_AktuelleServerParameter, zuSpeichernderDesAdv);
            _Speichere(zuSpeichernderDesAdv);
        }

        private void _SetzeAlleFelderFuerEineFehlermeldungInFoxProZurueck()
        {
            AktuelleDesAdvDatei = string.Empty;
            AktuelleLieferscheinNummer = string.Empty;
            AktuellesLieferDatum = string.Empty;
            AktuellerLieferant = string.Empty;
        }

        private void _HalteDieAktuellenLieferscheindatenFuerSpaetereFehlermeldungenFest(DesAdv desAdv)
        {
            AktuelleLieferscheinNummer = desAdv.AuftragsKopf.desk_dokument_id;
            AktuellesLieferDatum = desAdv.AuftragsKopf.desk_datum_versand.ToString();
            AktuellerLieferant = desAdv.AuftragsKopf.desk_iln_lieferant;
        }

        private void _Speichere(DesAdv element)
        {
            _Mapper.Speichere(_AktuelleServerParameter, element);
        }

        private void _TrageSchluesselEin(DesAdv desAdv)
        {
            _Vervollstaendiger.TrageFehlendeSchluesselEin(_AktuelleServerParameter, desAdv);
            _Vervollstaendiger.TrageSchluesselFuerIlnsEin(_AktuelleServerParameter, desAdv);
        }

        /// <returns>Der zu speichernde DesAdv</returns>
        private DesAdv _GleicheImportdatenMitGespeichertenDatenAb(DesAdv desAdv)
        {
            // Looks up a stored advice by Lieferant ILN and document id; if none is found, the
            // imported advice itself goes on to the key steps.
            var desAdvAusDb = _Mapper.HoleFuer(_AktuelleServerParameter, desAdv.AuftragsKopf.desk_iln_lieferant, desAdv.AuftragsKopf.desk_dokument_id);

            if (desAdvAusDb == null)
                return desAdv;

            // The Abgleicher receives the stored and the imported advice, and from here on the
            // stored object is the one that gets keyed and saved.
            _Abgleicher.AktualisiereBestehendeDesAdvDaten(desAdvAusDb, desAdv);

            return desAdvAusDb;
        }
    }
}
