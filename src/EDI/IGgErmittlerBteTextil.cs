namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art BteTextil (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerBteTextil : IGgErmittler
    {
    }
}
