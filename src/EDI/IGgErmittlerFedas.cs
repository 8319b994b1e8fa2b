namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art Fedas (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerFedas : IGgErmittler
    {
    }
}
