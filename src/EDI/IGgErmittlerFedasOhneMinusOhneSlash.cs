namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art FedasOhneMinusOhneSlash (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerFedasOhneMinusOhneSlash : IGgErmittler
    {
    }
}
