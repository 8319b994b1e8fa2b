namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art SchuhKommaAufPunkt (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerSchuhKommaAufPunkt : IGgErmittler
    {
    }
}
