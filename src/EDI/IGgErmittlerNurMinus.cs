namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art NurMinus (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerNurMinus : IGgErmittler
    {
    }
}
