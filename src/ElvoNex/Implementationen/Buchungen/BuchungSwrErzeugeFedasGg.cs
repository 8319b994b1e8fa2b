using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Buchung, die aus dem FEDAS-Referenzgrößengang FedasGg (frgg) einen Größengang (grga
    /// und seine Größen in grps) erzeugt.
    /// </summary>
    public class BuchungSwrErzeugeFedasGg : IBuchung
    {
        public ServerParameter Parameter { get; set; }
        public string FedasGg { get; set; }
        public string FedasRefGg { get; set; }
        public byte Herkunft { get; set; }
    }
}
