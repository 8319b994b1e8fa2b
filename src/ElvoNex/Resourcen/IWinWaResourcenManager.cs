namespace ElvoNex.Resourcen
{
    /// <summary>
    /// Liefert die Texte der Anwendung zu ihrem Schlüssel.
    /// </summary>
    public interface IWinWaResourcenManager
    {
        string this[string schluessel] { get; }

        void SetzeKulturAusSprache(string sprache);
    }
}
