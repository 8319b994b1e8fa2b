namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Prozessweite Angaben zum Datenzugriff. DbVerbindung gilt für jeden DbZugriff, der danach
    /// eine Verbindung öffnet.
    /// </summary>
    public static class Anwendungsdaten
    {
        public static DatenbankVerbindung DbVerbindung { get; set; }
    }
}
