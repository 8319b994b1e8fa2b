namespace ElvoNex
{
    /// <summary>
    /// Die Stufen eines Logeintrags. Gleichbedeutende Namen haben denselben Wert, weil der Code
    /// sie nebeneinander verwendet.
    /// </summary>
    public enum LogLevel
    {
        Debug = 0,
        Info = 1,
        Information = 1,
        Standard = 1,
        Meldung = 1,
        Wichtig = 2,
        Warn = 3,
        WARN = 3,
        Warning = 3,
        WARNING = 3,
        Warnung = 3,
        Error = 4,
        ERROR = 4,
        Fehler = 4
    }
}
