namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Eine Änderung an einem Artikel: Bkor nennt das geänderte Feld.
    /// </summary>
    public class Aenderung
    {
        public AenderungsFeld Bkor { get; set; }
    }
}
