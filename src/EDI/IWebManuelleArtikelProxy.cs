namespace Implementationen.EDI
{
    /// <summary>
    /// Der Proxy des Webservice für den Export manueller Artikel (ManuelleArtikelExportService),
    /// wie EdiFabrik ihn ausgibt. Der Dienst bietet bisher keine Operationen an.
    /// </summary>
    public interface IWebManuelleArtikelProxy
    {
    }
}
