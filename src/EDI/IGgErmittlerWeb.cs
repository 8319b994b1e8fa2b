namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art Web (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerWeb : IGgErmittler
    {
    }
}
