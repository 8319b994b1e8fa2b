using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Einkaufskonditionen (akek) eines Lieferanten für eine Disposition.
    /// </summary>
    public interface ILieferantenKonditionenErmittler
    {
        void Initialisiere(IDbZugriff dbZugriff);

        ErweiterteRabattParameter HoleKonditionenFuer(ServerParameter parameter, KonditionFilterParameter filterParameter);

        /// <summary>
        /// Der EK netto: die Konditionen nacheinander auf den EK brutto angewandt, plus Kosten.
        /// </summary>
        decimal BerechneEkNetto(int keyFili, decimal ekBrutto, decimal ekKosten, ErweiterteRabattParameter konditionen);
    }
}
