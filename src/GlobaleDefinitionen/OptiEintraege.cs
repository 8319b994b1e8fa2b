namespace GlobaleDefinitionen
{
    /// <summary>
    /// Optionen der Tabelle opti, die der Code mit Namen anspricht; der Wert ist die
    /// Optionsnummer (opti_nummer).
    /// </summary>
    public enum OptiEintraege
    {
        /// <summary>
        /// Basisadresse der Lanvoro-REST-Api mit http:// und ohne Schrägstrich am Ende.
        /// </summary>
        LanvoroPortalUrl = 5051
    }
}
