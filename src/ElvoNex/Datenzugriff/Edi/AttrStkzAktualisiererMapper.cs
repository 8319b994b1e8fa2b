using System;
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Schreibt die EAN/Sortimentskennzeichen-Paare in eine temporäre Tabelle der Verbindung. Sie
    /// ist nur in derselben Verbindung sichtbar, der Mapper muss also am Zugriff der Transaktion
    /// hängen (InitialisiereMapper), in der danach die Prozedur läuft.
    /// </summary>
    public class AttrStkzAktualisiererMapper : DatenMapper<IAbbildung>, IAttrStkzAktualisiererMapper
    {
        public AttrStkzAktualisiererMapper()
        {
        }

        public AttrStkzAktualisiererMapper(IDbZugriff dbZugriff) : base(dbZugriff)
        {
        }

        public Ergebnis<string> AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz)
        {
            var tabelle = "tmp_stkz_" + Guid.NewGuid().ToString("N");
            try
            {
                _DbZugriff.FuehreBefehlAus("CREATE TEMPORARY TABLE " + tabelle + " (ean VARCHAR(20) NOT NULL, stkz VARCHAR(20))", null);
                foreach (var stkzEan in eansMitStkz)
                {
                    _DbZugriff.FuehreBefehlAus("INSERT INTO " + tabelle + " (ean, stkz) VALUES (@ean, @stkz)", new IDataParameter[]
                    {
                        Abfragen.ErzeugeParameter("@ean", stkzEan.Ean),
                        Abfragen.ErzeugeParameter("@stkz", stkzEan.Stkz)
                    });
                }
                return Ergebnis<string>.Erfolg(tabelle);
            }
            catch (Exception fehler)
            {
                return Ergebnis<string>.Fehlschlag(new FehlerObjekt(fehler.Message));
            }
        }
    }
}
