using Implementationen;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Der Saisondienst, wie ihn die Artikelverwaltung nutzt: dazu die Saison der Standardware.
    /// </summary>
    public interface ISaisImplementation : ISaisService
    {
        /// <summary>
        /// Die Saison für Standardware (Jahreszeitenkennzeichen 3).
        /// </summary>
        Sais ErmittleSaisonStandardware(ServerParameter serverParameter);
    }
}
