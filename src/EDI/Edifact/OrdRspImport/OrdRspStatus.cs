namespace Implementationen.EDI.Edifact.OrdRspImport
{
    /// <summary>
    /// enthält die status werte einer ORDRSP-Position
    /// </summary>
    public enum OrdRspStatus
    {
        /// <summary>
        /// Status values are stored numerically, so existing numbers must not change. Gebucht is 9,
        /// not 3.
        /// </summary>
        Erfolgreich = 0,
        /// <summary>Gleichbedeutend mit Erfolgreich.</summary>
        Ok = Erfolgreich,
        Doppelt = 1,
        Fehlerhaft = 2,
        /// <summary>Eine vom Lieferanten stornierte Position.</summary>
        Storno = 3,
        Gebucht = 9
    }
}
