using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Runs the whole import and reports the outcome.
    /// </summary>
    public interface ITdImportVerarbeiter
    {
        FehlerObjekt Verarbeite(ServerParameter serverParameter);
    }
}
