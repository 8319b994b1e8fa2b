namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art SchuhMinusAufHalbeGroessen (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerSchuhMinusAufHalbeGroessen : IGgErmittler
    {
    }
}
