namespace Implementationen
{
    using GlobaleDefinitionen;

    /// <summary>
    /// Creates reorder orders and reports the outcome as an error object.
    /// </summary>
    public interface INosOrderErsteller 
    {
        FehlerObjekt Erstelle(ServerParameter parameter);
    }
}
