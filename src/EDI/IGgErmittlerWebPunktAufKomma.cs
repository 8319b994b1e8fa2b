namespace Implementationen.EDI
{
    /// <summary>
    /// Der Größengangermittler der Art WebPunktAufKomma (GgErmittlerTyp).
    /// </summary>
    public interface IGgErmittlerWebPunktAufKomma : IGgErmittler
    {
    }
}
