namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Ausgang eines Aufrufs des Webkatalogs. Alles außer OK wird vom Aufrufer protokolliert.
    /// </summary>
    public enum ErgebnisCodes
    {
        OK,
        KundeNichtErlaubt,
        Fehler
    }
}
