namespace ElvoNex.Resourcen
{
    /// <summary>
    /// Die Texte der Anwendung ohne eigene Instanz: StaticsResourcen.Resourcen["Schluessel"].
    /// </summary>
    public static class StaticsResourcen
    {
        public static IWinWaResourcenManager Resourcen { get; } = new WinWaResourcenManager();
    }
}
