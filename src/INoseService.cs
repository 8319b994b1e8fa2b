using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die NOS-Einstellungen der Lieferanten (nose); gelesene Einstellungen
    /// tragen Kurzname und ILN des Lieferanten.
    /// </summary>
    public interface INoseService : IImplementation<Nose>
    {
    }
}
