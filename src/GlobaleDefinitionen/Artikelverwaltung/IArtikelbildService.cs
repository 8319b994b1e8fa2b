namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Die Artikelbilder im Bildverzeichnis (Option 5000).
    /// </summary>
    public interface IArtikelbildService
    {
        /// <summary>
        /// Der Inhalt der Bilddatei; null, wenn kein Bildverzeichnis eingestellt ist oder die
        /// Datei fehlt.
        /// </summary>
        byte[] LadeDasArtikelBild(ServerParameter serverParameter, string bildname);
    }
}
