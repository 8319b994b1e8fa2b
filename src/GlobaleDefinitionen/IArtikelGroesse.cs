namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Größe eines Artikels, wie sie beim Suchen und Anlegen von Artikeln verglichen wird.
    /// </summary>
    public interface IArtikelGroesse
    {
        string Groesse { get; set; }
        string FedasGroesse { get; set; }
        string Ean { get; set; }
        int PosRef { get; set; }
    }
}
