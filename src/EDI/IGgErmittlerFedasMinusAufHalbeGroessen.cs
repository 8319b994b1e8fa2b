namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art FedasMinusAufHalbeGroessen (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerFedasMinusAufHalbeGroessen : IGgErmittler
    {
    }
}
