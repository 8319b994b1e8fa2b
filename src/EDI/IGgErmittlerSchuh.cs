namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art Schuh (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerSchuh : IGgErmittler
    {
    }
}
