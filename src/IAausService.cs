using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Ausführungen der Artikel (Tabelle aaus).
    /// </summary>
    public interface IAausService : IImplementation<Aaus>
    {
        /// <summary>
        /// Kennzeichnet die Ausführung als NOS-Artikel (aaus_nos_aktiv).
        /// </summary>
        FehlerObjekt AktualisiereNosAktivFuer(ServerParameter parameter, byte keyAaus, int keyAgru);
    }
}
