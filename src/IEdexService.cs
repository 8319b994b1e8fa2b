using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst der EDI-Übertragungen von Bestellungen (edex).
    /// </summary>
    public interface IEdexService : IImplementation<Edex>
    {
        Edex ErmittleNaechsteWiederholungen(ServerParameter parameter, int bestNr, int keyLief);
    }
}
