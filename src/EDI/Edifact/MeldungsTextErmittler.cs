/*
 * Builds a summary text of order records edited on or after a start date. The start date and
 * server parameter are stored in fields. The order-header service then returns a count per status
 * for records whose ordk_editdat is not earlier than the start date. One resource text is appended
 * for each of statuses 0, 5 and 9 found in that result.
 */
using ElvoNex.Implementationen.Edifact;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    public class MeldungsTextErmittler : IMeldungsTextErmittler
    {
        private readonly IOrdkService _OrdkService;
        internal DateTime _Startdatum;
        private ServerParameter _ServerParameter;

        public MeldungsTextErmittler()
          : this(new OrdkImplementation())
        {
        }

        public MeldungsTextErmittler(IOrdkService ordkService)
        {
            _OrdkService = ordkService;
        }

        public string ErmittleMeldungsText(ServerParameter serverParameter, DateTime startDatum)
        {
            // Set on every call before the filter is built, since the filter reads this field
            // rather than a parameter.
            _Startdatum = startDatum;
            _PruefeUndSpeichereServerParameter(serverParameter);
            string meldungsText = string.Empty;
            Dictionary<byte, int> anzahlJeStatus = _ErmittleDenAktuellenImportStatus();
            // No counts at all produce the "KeineAuftraegeVerarbeitet" resource text instead of an
            // empty string.
            if (anzahlJeStatus == null || anzahlJeStatus.Count == 0)
                return StaticsResourcen.Resourcen["KeineAuftraegeVerarbeitet"];
            int anzahl;
            // Lines always appear in the order 0, 5, 9, any other status is ignored, and each line
            // ends with CRLF. For example, counts {0:2, 9:1} give the "nAuftraegeNichtVerarbeitet"
            // text formatted with 2, then "EinAuftragVerarbeitet".
            if (anzahlJeStatus.TryGetValue((byte)0, out anzahl))
                meldungsText = meldungsText + _ErmittleTextFuerOffeneOrdRsp(anzahl) + "\r\n";
            if (anzahlJeStatus.TryGetValue((byte)5, out anzahl))
                meldungsText = meldungsText + _ErmittleTextFuerFehlerhafteOrdRsp(anzahl) + "\r\n";
            if (anzahlJeStatus.TryGetValue((byte)9, out anzahl))
                meldungsText = meldungsText + _ErmittleTextFuerVerarbeiteteOrdRsp(anzahl) + "\r\n";
            return meldungsText;
        }

        private void _PruefeUndSpeichereServerParameter(ServerParameter serverParameter)
        {
            // A null parameter throws here, before any service call is made.
            if (serverParameter == null)
                throw new ArgumentNullException("serverParameter");
            _ServerParameter = serverParameter;
        }

        private string _ErmittleTextFuerOffeneOrdRsp(int anzahl)
        {
            string text;
            // Only a count of exactly 1 uses the singular resource; any other count, including 0,
            // fills the {0} placeholder of the plural text. The two methods below follow the same
            // rule.
            switch (anzahl)
            {
                case 1:
                    text = StaticsResourcen.Resourcen["EinAuftragNichtVerarbeitet"];
                    break;
                default:
                    text = string.Format(StaticsResourcen.Resourcen["nAuftraegeNichtVerarbeitet"], anzahl);
                    break;
            }
            return text;
        }

        private string _ErmittleTextFuerFehlerhafteOrdRsp(int anzahl)
        {
            string text;
            switch (anzahl)
            {
                case 1:
                    text = StaticsResourcen.Resourcen["EinAuftragKonnteNichtVerarbeitetWerden"];
                    break;
                default:
                    text = string.Format(StaticsResourcen.Resourcen["nAuftraegeKonntenNichtVerarbeitetWerden"], anzahl);
                    break;
            }
            return text;
        }

        private string _ErmittleTextFuerVerarbeiteteOrdRsp(int anzahl)
        {
            string text;
            switch (anzahl)
            {
                case 1:
                    text = StaticsResourcen.Resourcen["EinAuftragVerarbeitet"];
                    break;
                default:
                    text = string.Format(StaticsResourcen.Resourcen["nAuftraegeVerarbeitet"], anzahl);
                    break;
            }
            return text;
        }

        private Dictionary<byte, int> _ErmittleDenAktuellenImportStatus()
        {
            // The ordering is passed as a raw SQL fragment with a leading space, sorting the rows
            // by status.
            return _OrdkService.ErmittleOrdRspStatus(_ServerParameter, _ErzeugeAuswertungsfilter(), " ORDER BY ordk_status");
        }

        private System.Collections.Generic.List<Filterkriterium> _ErzeugeAuswertungsfilter()
        {
            return new System.Collections.Generic.List<Filterkriterium>()
      {
        _ErstelleFilterkriteriumFuer(Operator.GroesserGleich, "ordk_editdat", _Startdatum)
      };
        }

        private Filterkriterium _ErstelleFilterkriteriumFuer(string op, string feldname, object wert)
        {
            return new Filterkriterium()
            {
                Filtertyp = Filtertyp.Und_Ohne_Klammer,
                Operator = op,
                Tabellenfeld = feldname,
                Wert = wert
            };
        }
    }
}
