namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Kundendaten, die jeder Aufruf des Webkatalogs mitschickt: GLN und Vertriebskundennummer
    /// des Mandanten, beide verschlüsselt.
    /// </summary>
    public interface IWebServiceParameter
    {
        string KundenGln { get; set; }

        string KundenNr { get; set; }
    }
}
