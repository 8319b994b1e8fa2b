/*
 * Reads the export log for the TD sales report and writes its next entry.
 * ErmittleLetztenExportdaten has to run first: it takes the first Mans record from the service as
 * Mandant and loads the latest Exlo entry for export type "TdSlsRpt". If no entry exists, it uses
 * an unsaved one built in memory. The next file number and last booking number come from that
 * entry. AktualisiereExportLog saves a new entry and needs Mandant to be set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Implementationen.Edifact;
using Implementationen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI.TdExport
{
    public class TdSalesExportVerwalter : ITdSalesExportVerwalter
    {
        /// <summary>
        /// Every log entry built here is tagged with this group and type, and the lookup of the
        /// last export filters on the type.
        /// </summary>
        private const string _ExportGruppe = "TD";
        private const string _ExportTyp = "TdSlsRpt";        

        private readonly IMansService _MansService;
        private readonly IExloService _ExloService;

        public Mans Mandant { get; set; }

        protected Exlo _Export;

        public TdSalesExportVerwalter()
            : this(new MansImplementation(),
                   new ExloImplementation())
        {
        }

        public TdSalesExportVerwalter(IMansService mansService,
                                      IExloService exloService)
        {
            _MansService = mansService;
            _ExloService = exloService;
        }

        public void ErmittleLetztenExportdaten(ServerParameter serverparameter)
        {
            _ErmittleMandant(serverparameter);
            _ErmittleLetztenExport(serverparameter);
            
        }

        private void _ErmittleMandant(ServerParameter serverparameter)
        {
            ObservableCollection<Mans> mandanten = _MansService.HoleAlle(serverparameter);
            // If the service returns no records, Mandant is null, and building an entry later
            // throws when it reads mans_ilnummer.
            Mandant = mandanten.FirstOrDefault();
        }

        private void _ErmittleLetztenExport(ServerParameter parameter)
        {
            _Export = _ExloService.ErmittleLetztenExport(parameter, _ExportTyp);
            if (_Export == null)
            {
                // The fallback entry is never saved here; with file number 0 and booking number 0,
                // the next file number is 1 and the last booking number is 0.
                _Export = _ErzeugeNeuesExportLog(parameter);
            }
        }

        protected Exlo _ErzeugeNeuesExportLog(ServerParameter parameter)
        {
            Exlo export = new Exlo
            {
                exlo_mandant = parameter.Mandant,
                exlo_empfaenger = Mandant.mans_ilnummer,
                exlo_exportgruppe = _ExportGruppe,
                exlo_exporttyp = _ExportTyp,
                exlo_lieferant = null,
                exlo_dateinr = 0,
                exlo_bkor_nummer_bis = 0,
                Status = ElementStatus.Neu
            };

            return export;
        }

        public int ErmittleNaechsteDateiNr()
        {
            // For example, a loaded entry with exlo_dateinr 7 gives 8; the null branch gives 1,
            // the same as a fresh entry.
            return (_Export != null) ? _Export.exlo_dateinr + 1 : 1;
        }

        public int ErmittleLetzteBkornummer()
        {
            return (_Export != null) ? _Export.exlo_bkor_nummer_bis : 0;
        }

        public FehlerObjekt AktualisiereExportLog(ServerParameter parameter, int letzteBkorNummer, DateTime minBuchungsdatum, DateTime maxBuchungsdatum)
        {
            // A new entry is built and _Export is left unchanged, so calling this twice without
            // reloading writes the same file number twice.
            var export = new Exlo
            {
                exlo_mandant = parameter.Mandant,
                exlo_bkor_nummer_bis = letzteBkorNummer,
                exlo_empfaenger = Mandant.mans_ilnummer,
                exlo_lieferant = Mandant.mans_ilnummer,
                exlo_exportgruppe = _ExportGruppe,
                exlo_exporttyp = _ExportTyp,
                exlo_dateinr = ErmittleNaechsteDateiNr(),
                exlo_nachrichtennr = 0,
                exlo_sendedatum = DatumsBereitsteller.Jetzt(),
                exlo_zeitraum_bis = maxBuchungsdatum,
                exlo_zeitraum_von = minBuchungsdatum,
                Status = ElementStatus.Neu
            };

            return _ExloService.Speichere(parameter, export);
        }
    }
}
