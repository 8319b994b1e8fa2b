namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Eine gespeicherte EDI-Zuordnung als Position einer Liste: die Zuordnung mit der Kategorie,
    /// unter der sie steht.
    /// </summary>
    public class EdiZuordnungPos : EdiZuordnung
    {
        public string Kategorie { get; set; }
    }
}
