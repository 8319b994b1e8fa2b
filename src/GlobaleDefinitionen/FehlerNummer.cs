namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Nummern, mit denen ein Fehler eingeordnet wird.
    /// </summary>
    public enum FehlerNummer
    {
        KeinFehler = 0,
        Erfolgreich = 0,
        FehlerBeimSpeichern = 1
    }
}
