namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art FedasOhneSlash (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerFedasOhneSlash : IGgErmittler
    {
    }
}
