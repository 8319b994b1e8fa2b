using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Collects positions, conditions and article data for one ORDRSP header. The lists are filled
    /// by ErmittleDaten.
    /// </summary>
    public interface IPositionsErmittler
    {
        /// <summary>
        /// Liste der positionen.
        /// </summary>
        IList<Ordp> PositionsListe { get; set; }

        /// <summary>
        /// Liste der Konditionen.
        /// </summary>
        IList<Bestellkonditionen> KonditionenListe { get; set; }

        /// <summary>
        /// Liste der Artikel.
        /// </summary>
        IList<Artikel> ArtikeldatenListe { get; set; }

        /// <summary>
        /// Liste der fehlerhaften Positionen.
        /// </summary>
        IList<Ordp> PositionsFehlerListe { get; set; }

        /// <summary>
        /// Flag ob keine Dispos storniert werden.
        /// </summary>
        bool StorniereKeineDispos { get; set; }

        /// <summary>
        /// ermittelt die Daten zu den Positionen.
        /// </summary>
        FehlerObjekt ErmittleDaten(ServerParameter serverParameter, int keyOrdk, string lieferantenGln, IList<Ordp> positionsListe, byte rabattModell);

        /// <summary>
        /// Methode um erledigte positionen zu entfernen.
        /// </summary>
        void EntferneErledigtePositionen();
    }


}
