namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art WebOhneSlashOhneMinus (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerWebOhneSlashOhneMinus : IGgErmittler
    {
    }
}
