using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Erkennt Lieferanten mit Auftragsnummern in der Form von Lego und wandelt sie.
    /// </summary>
    public interface ILegoAuftragsnummerWandler
    {
        void Initialisiere(IDbZugriff dbZugriff);

        bool IstLegoLieferant(ServerParameter parameter, string glnLieferant);

        /// <summary>
        /// Die Auftragsnummer ohne ihren Positionsteil ("4711-20" ergibt "4711").
        /// </summary>
        string WandleAuftragsnummerFuer(string auftragsnummer);
    }
}
