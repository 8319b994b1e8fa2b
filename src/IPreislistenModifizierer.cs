using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt Preispositionen aus anderen.
    /// </summary>
    public interface IPreislistenModifizierer
    {
        /// <summary>
        /// Eine neue Preisposition mit Kopien von Ek und Vk.
        /// </summary>
        PreisPosition ErzeugeNeuenPreisAus(PreisPosition preis);
    }
}
