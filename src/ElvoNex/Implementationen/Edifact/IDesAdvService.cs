using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Speichert eine Lieferavis (DESADV) mit ihren Positionen.
    /// </summary>
    public interface IDesAdvService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, DespatchAdvice nachricht);
    }
}
