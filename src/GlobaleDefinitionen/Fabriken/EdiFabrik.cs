using GlobaleDefinitionen;

namespace GlobaleDefinitionen.Fabriken
{
    /// <summary>
    /// Zugang zur EDI-Fabrik, die das Programm in ElvoNex.Fabriken.EdiFabrik gesetzt hat.
    /// </summary>
    public static class EdiFabrik
    {
        public static IFabrik Invoke()
        {
            return ElvoNex.Fabriken.EdiFabrik();
        }

        /// <summary>
        /// Übergang, solange Implementationen.EDI.EdiFabrik nicht übersetzt wird: fragt die
        /// gesetzte EDI-Fabrik. Danach erreicht EdiFabrik.ErzeugeStatisch in Implementationen.EDI
        /// die statische Methode von Implementationen.EDI.EdiFabrik (der umgebende Namespace geht
        /// der using-Direktive vor), und dieses Mitglied entfällt.
        /// </summary>
        public static T ErzeugeStatisch<T>() where T : class
        {
            return Invoke().Erzeuge<T>();
        }
    }
}
