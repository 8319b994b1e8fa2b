namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art Unbekannt (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerUnbekannt : IGgErmittler
    {
    }
}
