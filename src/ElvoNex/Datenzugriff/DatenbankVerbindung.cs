namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Weg zur Datenbank: DataSet ist der direkte Zugriff (Verbindung "ElvoNex"), Odbc der
    /// über ODBC (Verbindung "ElvoNexOdbc", ein DSN von unixODBC).
    /// </summary>
    public enum DatenbankVerbindung
    {
        DataSet = 0,
        Odbc = 1
    }
}
