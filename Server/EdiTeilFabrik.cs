using ElvoNex.GlobaleDefinitionen.Basis.Backend.Interfaces;
using GlobaleDefinitionen;
using Implementationen;
using Implementationen.EDI;

namespace Server
{
    /// <summary>
    /// Übergang, bis src/EDI/EdiFabrik.cs übersetzt wird (alles, was sie nennt, muss es dafür
    /// geben): erzeugt die Teile, die EdiFabrik für die schon übersetzten Jobs erzeugt, so wie sie
    /// es tut. Mit EdiFabrik entfällt diese Klasse.
    /// </summary>
    internal class EdiTeilFabrik : IFabrik
    {
        public T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IVemtVerzeichnisHochlader))
                return new VemtVerzeichnisHochlader() as T;
            if (typeof(T) == typeof(IReportVerzeichnisHochlader))
                return new ReportVerzeichnisHochlader() as T;
            if (typeof(T) == typeof(ISchaufensterArtikelVerzeichnisHochlader))
                return new SchaufensterArtikelVerzeichnisHochlader() as T;
            if (typeof(T) == typeof(Implementationen.EDI.Ftp.IElvoNexSchaufensterDateiHochlader))
                return new Implementationen.EDI.Ftp.ElvoNexSchaufensterDateiHochlader() as T;
            if (typeof(T) == typeof(ISchuhe24VerzeichnisHochlader))
                return new Schuhe24VerzeichnisHochlader() as T;
            if (typeof(T) == typeof(IShopfair24VerzeichnisHochlader))
                return new Shopfair24VerzeichnisHochlader() as T;
            if (typeof(T) == typeof(ISabuVerzeichnisHochlader))
                return new SabuVerzeichnisHochlader() as T;
            if (typeof(T) == typeof(IEdexService))
                return new EdexImplementation() as T;
            if (typeof(T) == typeof(IEdiZuordnungAusAenderungAktualisierer))
                return new EdiZuordnungAusAenderungAktualisierer() as T;
            // Was EdiFabrik.ErzeugeStatisch erzeugt; GlobaleDefinitionen.Fabriken.EdiFabrik
            // fragt bis dahin hier.
            if (typeof(T) == typeof(Implementationen.EDI.Ftp.ISchaufensterDateiHochlader))
                return new Implementationen.EDI.Ftp.SchaufensterDateiHochlader() as T;
            if (typeof(T) == typeof(ISabuDateiHochlader))
                return new SabuDateiHochlader() as T;
            if (typeof(T) == typeof(ElvoNex.FTP.IInvoicFtpClient))
                return new ElvoNex.FTP.InvoicFtpClient(new ElvoNex.Implementationen.Edifact.Import.InvoicFtpUploadServerKonfiguration(), new DateiBasisOperationen()) as T;
            if (typeof(T) == typeof(ElvoNex.Datenzugriff.Edi.IAttrStkzAktualisiererMapper))
                return new ElvoNex.Datenzugriff.Edi.AttrStkzAktualisiererMapper() as T;
            if (typeof(T) == typeof(ITdVerzeichnisHochlader))
                return new TdVerzeichnisHochlader() as T;
            if (typeof(T) == typeof(ITdSalesReportExportierer))
                return new TdSalesReportExportierer() as T;
            if (typeof(T) == typeof(ElvoNex.FTP.IFtpKonfiguration))
                return new EdemFtpServerKonfiguration() as T;
            if (typeof(T) == typeof(IWebBildProxy))
                return new Implementationen.EDI.ManuelleArtikel.WebBildProxy() as T;
            if (typeof(T) == typeof(ElvoNex.Implementationen.Edifact.Import.IAuftragsErmittler))
                return new Implementationen.EDI.Edifact.AuftragsErmittler() as T;
            if (typeof(T) == typeof(ElvoNex.Implementationen.Edifact.Import.IDesAdvAuftragsErmittler))
                return new Implementationen.EDI.Edifact.DesAdvAuftragsErmittler() as T;
            if (typeof(T) == typeof(IAuswahlArtikelService))
                return new AuswahlArtikelImplementation() as T;
            return null;
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            switch (parameter is Tasks ? (Tasks)parameter : 0)
            {
                case Tasks.NOS:
                    return new NosTaskAusfuehrer() as T;
                case Tasks.TGD_IMPORT:
                    return new TdImportTaskAusfuehrer(new EdemFtpServerKonfiguration()) as T;
                case Tasks.TGD_SALES_REPORTS:
                    return new TdSalesReportTaskAusfuehrer() as T;
                case Tasks.SORTIMENTKENNZEICHEN_UMBENENNEN:
                    return new SortimentkennzeichenTaskAusfuehrer() as T;
                case Tasks.ORDRSP:
                    return new OrdRspTaskAusfuehrer() as T;
                case Tasks.INVOIC:
                    return new InvoicTaskAusfuehrer() as T;
                case Tasks.DESADV:
                    return new DesAdvTaskAusfuehrer() as T;
                case Tasks.FUNORDRSP:
                    return new FunOrdRspTaskAusfuehrer() as T;
                case Tasks.FUNDESADV:
                    return new FunDesAdvTaskAusfuehrer() as T;
                case Tasks.BTEORDRSP:
                    return new BteOrdRspTaskAusfuehrer() as T;
                case Tasks.BTEDESADV:
                    return new BteDesAdvTaskAusfuehrer() as T;
                default:
                    return null;
            }
        }
    }
}
