namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art FedasOhneSlashOhneMinus (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerFedasOhneSlashOhneMinus : IGgErmittler
    {
    }
}
