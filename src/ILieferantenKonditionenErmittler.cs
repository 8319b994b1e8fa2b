using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Einkaufskonditionen (akek) eines Lieferanten: für eine Disposition
    /// (erweitertes Rabattmodell) oder als Einkaufsrabatt aus den Konditionsgruppen.
    /// </summary>
    public interface ILieferantenKonditionenErmittler
    {
        /// <summary>
        /// Die Konditionsgruppen, die der letzte Aufruf von ErmittleRabattFuer gefunden hat.
        /// </summary>
        IList<Akek> Konditionsgruppen { get; }

        void Initialisiere(IDbZugriff dbZugriff);

        ErweiterteRabattParameter HoleKonditionenFuer(ServerParameter parameter, KonditionFilterParameter filterParameter);

        /// <summary>
        /// Der EK netto: die Konditionen nacheinander auf den EK brutto angewandt, plus Kosten.
        /// </summary>
        decimal BerechneEkNetto(int keyFili, decimal ekBrutto, decimal ekKosten, ErweiterteRabattParameter konditionen);

        decimal ErmittleRabattFuer(ServerParameter serverParameter, KonditionFilterParameter konditionFilterParameter);
    }
}
