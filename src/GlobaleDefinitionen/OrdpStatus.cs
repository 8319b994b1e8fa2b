namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Status einer Auftragsbestätigungsposition (ordp_status) als Byte-Werte.
    /// </summary>
    public static class OrdpStatus
    {
        public const byte Offen = 0;
        public const byte Doppelt = 1;
        public const byte Fehlerhaft = 2;
        public const byte Gebucht = 9;
    }
}
