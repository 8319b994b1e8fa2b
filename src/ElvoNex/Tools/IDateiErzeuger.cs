namespace ElvoNex.Tools
{
    /// <summary>
    /// Schreibt Daten in eine Datei.
    /// </summary>
    public interface IDateiErzeuger
    {
        /// <summary>
        /// Legt die Datei an (oder überschreibt sie) und schreibt die Daten hinein.
        /// </summary>
        void SchreibeDatenInDatei(string dateiPfadName, byte[] daten);
    }
}
