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
            if (typeof(T) == typeof(ITdVerzeichnisHochlader))
                return new TdVerzeichnisHochlader() as T;
            if (typeof(T) == typeof(ITdSalesReportExportierer))
                return new TdSalesReportExportierer() as T;
            return null;
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            switch (parameter is Tasks ? (Tasks)parameter : 0)
            {
                case Tasks.TGD_IMPORT:
                    return new TdImportTaskAusfuehrer(new EdemFtpServerKonfiguration()) as T;
                case Tasks.TGD_SALES_REPORTS:
                    return new TdSalesReportTaskAusfuehrer() as T;
                default:
                    return null;
            }
        }
    }
}
