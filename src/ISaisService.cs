using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Saisons (sais).
    /// </summary>
    public interface ISaisService : IImplementation<Sais>
    {
        /// <summary>
        /// Die Saison, die neu angelegte Artikel bekommen (sais_neuanlage), sonst null.
        /// </summary>
        Sais ErmittleSaisonBeiNeuanlage(ServerParameter serverParameter);

        /// <summary>
        /// Die Saison, in deren Zeitraum heute liegt, sonst null.
        /// </summary>
        Sais ErmittleAktuelleSaison(ServerParameter serverParameter);
    }
}
