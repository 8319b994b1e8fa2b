using GlobaleDefinitionen;

namespace ElvoNex.Implementationen
{
    /// <summary>
    /// Aktualisiert die eingelesenen Rechnungen.
    /// </summary>
    public interface IInvDatenAktualisierer
    {
        /// <summary>
        /// Ergänzt die neu eingelesenen Rechnungen und markiert sie als aktualisiert.
        /// </summary>
        FehlerObjekt AktualisiereInvoice(ServerParameter serverParameter);
    }
}
