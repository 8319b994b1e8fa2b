namespace Implementationen
{
    using GlobaleDefinitionen;

    /// <summary>
    /// Funktionen für die Ermittlung von Preisen in den StandardArtikeln.
    /// </summary>
    public interface IStandardArtikelPreisFunktionen
    {
        /// <summary>
        /// Holds the error of the last calculation, since the decimal results cannot carry one.
        /// </summary>
        FehlerObjekt Fehler { get; set; }

        decimal ErmittelAufschlag(ServerParameter serverParameter, decimal vk, decimal ek);

        /// <summary>
        /// Both inputs may be null; how null is handled is up to the implementation.
        /// </summary>
        decimal ErmittelPreis(decimal? preis, decimal? kurs);
    }
}
