namespace GlobaleDefinitionen
{
    /// <summary>
    /// Basis der Dispositionsbuchungen eines Auftrags.
    /// </summary>
    public abstract class Buchung : IBuchung
    {
        public ServerParameter Parameter { get; set; }
    }
}
