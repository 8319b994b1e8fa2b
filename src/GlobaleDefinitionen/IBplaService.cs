namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Bestellübersicht (Tabelle bpla): unter welcher Auftragsnummer des Lieferanten eine
    /// Auftragsposition bestätigt wurde.
    /// </summary>
    public interface IBplaService : IImplementation<Bpla>
    {
    }
}
