namespace GlobaleDefinitionen
{
    /// <summary>
    /// Kennzeichnet eine Buchung, die ein Bucher ausführt.
    /// </summary>
    public interface IBuchung
    {
        /// <summary>
        /// Die Angaben des Aufrufers (Mandant, Benutzer), unter denen gebucht wird.
        /// </summary>
        ServerParameter Parameter { get; set; }
    }
}
