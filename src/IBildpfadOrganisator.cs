using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt das Bildverzeichnis der Artikelbilder.
    /// </summary>
    public interface IBildpfadOrganisator
    {
        /// <summary>
        /// Das Bildverzeichnis des Mandanten; leer, wenn keins eingestellt ist.
        /// </summary>
        string ErmittleBildpfad(ServerParameter serverParameter);
    }
}
