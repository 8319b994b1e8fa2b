using GlobaleDefinitionen;

namespace ElvoNex.Implementationen
{
    /// <summary>
    /// Ordnet die Rechnungspositionen ihren Wareneingängen zu.
    /// </summary>
    public interface IInvoicWeZuordner
    {
        FehlerObjekt WeiseZu(ServerParameter serverParameter);
    }
}
