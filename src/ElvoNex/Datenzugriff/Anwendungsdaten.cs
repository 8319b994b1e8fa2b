namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Prozessweite Angaben zum Datenzugriff. DbVerbindung gilt für jeden DbZugriff, der danach
    /// eine Verbindung öffnet.
    /// </summary>
    public static class Anwendungsdaten
    {
        public static DatenbankVerbindung DbVerbindung { get; set; }

        /// <summary>
        /// Server und Datenbank, die das Hostsystem übergibt (DesAdvImportiererOdbc.ImportiereDirekt);
        /// sie gelten beim direkten Zugriff (DataSet) statt derer aus der Verbindung "ElvoNex",
        /// Benutzer und Kennwort bleiben von dort. Leer: die Verbindung "ElvoNex" unverändert.
        /// </summary>
        public static string DbServer { get; set; }

        public static string DbName { get; set; }
    }
}
