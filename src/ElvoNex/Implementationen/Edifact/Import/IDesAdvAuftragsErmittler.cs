namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Findet den Auftrag zu einer Lieferavis (DESADV), ohne einen fehlenden Auftrag anzulegen
    /// (ErmittleAuftragsdatenOhneAuftragsNeuanlage); die Bestellnummer des Händlers kann aus
    /// einer Position der Lieferavis kommen.
    /// </summary>
    public interface IDesAdvAuftragsErmittler : IAuftragsErmittler
    {
    }
}
