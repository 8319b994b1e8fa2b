using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Macht aus der EDI-Auftragsnummer eine eindeutige interne Auftragsnummer (bkop_auftragsnr).
    /// </summary>
    public interface ILaufendeAuftragsnummerErmittler
    {
        void InitialisiereImplementation(IDbZugriff dbZugriff);

        string ErzeugeEindeutigeAuftragsnummer(ServerParameter parameter, string ediAuftragsnummer);
    }
}
