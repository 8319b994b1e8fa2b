namespace GlobaleDefinitionen.Abbildungen.Suche
{
    /// <summary>
    /// Eine Größe eines Größengangs aus grps oder frgg in einer Form, in der beide verglichen
    /// werden: Eingabe-, Druck- und Originalgröße mit Positionsreferenz.
    /// </summary>
    public class BriGroesseSuche
    {
        public string gg { get; set; }
        public string refgg { get; set; }
        public byte herkunft { get; set; }
        public byte pos_ref { get; set; }
        public string eingabegroesse { get; set; }
        public string druckgroesse { get; set; }
        public string originalgroesse { get; set; }
    }
}
