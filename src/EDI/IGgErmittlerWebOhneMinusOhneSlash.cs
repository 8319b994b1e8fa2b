namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art WebOhneMinusOhneSlash (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerWebOhneMinusOhneSlash : IGgErmittler
    {
    }
}
