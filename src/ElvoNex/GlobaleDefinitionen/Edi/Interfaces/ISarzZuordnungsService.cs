using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Edi.Interfaces
{
    /// <summary>
    /// Ordnet den Lieferantenartikeln (sarz) ihre Artikel zu.
    /// </summary>
    public interface ISarzZuordnungsService : IImplementation<Sarz>
    {
        FehlerObjekt OrdneZu(ServerParameter serverParameter);
    }
}
