namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art WebOhneSlash (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerWebOhneSlash : IGgErmittler
    {
    }
}
