using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper, der den Lieferantenartikeln (sarz) ihre Artikel zuordnet.
    /// </summary>
    public interface ISarzZuordnungsMapper : IDatenMapper<Sarz>
    {
        /// <summary>
        /// Trägt in jeden noch nicht zugeordneten Lieferantenartikel Artikel und Ausführung der
        /// EAN aus aean ein.
        /// </summary>
        FehlerObjekt OrdneZu(ServerParameter serverParameter);
    }
}
