namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art FedasPunktAufKomma (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerFedasPunktAufKomma : IGgErmittler
    {
    }
}
