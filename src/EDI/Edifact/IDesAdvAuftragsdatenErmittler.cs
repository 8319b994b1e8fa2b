namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Ermittelt die Auftragsdaten zu einem Lieferavis (DESADV); die Fabrik unterscheidet ihn
    /// so vom Ermittler für Auftragsbestätigungen.
    /// </summary>
    public interface IDesAdvAuftragsdatenErmittler : IAuftragsdatenErmittler
    {
    }
}
