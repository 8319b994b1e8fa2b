using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Findet den Auftrag zu einer Auftragsbestätigung oder legt ihn an.
    /// </summary>
    public interface IAuftragsErmittler
    {
        /// <summary>Der gefundene oder angelegte Auftrag.</summary>
        Auftragsdaten Auftrag { get; }

        /// <summary>Ob der Auftrag beim letzten Ermitteln neu angelegt wurde.</summary>
        bool IstAuftragNeu { get; }

        void InitialisiereAuftragsErmittler(IDbZugriff dbZugriff);

        FehlerObjekt ErmittleAuftragsdaten(ServerParameter serverParameter, string auftragsnummerHaendler, string auftragsnummerLieferant,
            string glnLieferant, int? keyVert);

        FehlerObjekt ErmittleAuftragsdatenOhneAuftragsNeuanlage(ServerParameter serverParameter, string auftragsnummerHaendler,
            string auftragsnummerLieferant, string glnLieferant, int? keyDadk, int? keyDadp);

        Lein HoleLein(ServerParameter serverParameter, string glnLieferant);

        /// <summary>
        /// Setzt den Auftrag auf bestätigt und schreibt den Hinweis.
        /// </summary>
        void AktualisiereAuftrag(ServerParameter serverParameter, Ordk ordk, string hinweis);

        /// <summary>
        /// Fehler, wenn die GLN nicht genau einen Lieferanten nennt.
        /// </summary>
        FehlerObjekt PruefeLieferantenGln(ServerParameter serverParameter, string gln);
    }
}
