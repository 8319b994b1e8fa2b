using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Verwaltet die Datenzugriffe auf die offenen DESADV-Daten
    /// </summary>
    public interface IDesAdvDatenVerwalter
    {
        /// <summary>
        /// DadpListe des letztenzugriffs.
        /// </summary>
        IList<Dadp> DadpListe { get; set; }

        /// <summary>
        /// Erstellt die Liste der offenen DESADVs
        /// </summary>
        IList<Dadk> ErstelleListeOffenerDesAdv(ServerParameter serverParameter);

        /// <summary>
        /// Ermittelt die Positionen des DESADV
        /// </summary>
        FehlerObjekt HolePositionsListe(ServerParameter serverParameter, Dadk dadk);

        /// <summary>
        /// Speichert eine DESADV Nachricht
        /// </summary>
        FehlerObjekt Speichere(ServerParameter serverParameter, DespatchAdvice desadv);

        /// <summary>
        /// Aktualisiert den Status des Datensatzes
        /// </summary>
        FehlerObjekt AkutalisiereDadkStatus(ServerParameter serverParameter, Dadk dadk, byte status);

        /// <summary>
        /// Aktualisiert den ABgleichs Status des Datensatzes
        /// </summary>
        FehlerObjekt AktualisiereDadpStatus(ServerParameter serverParameter, IList<Dadp> buchungstatusFehlerhaftListe, DesAdvAbgleichStatus status);

        /// <summary>
        /// Ermittelt das Verfallsdatum
        /// </summary>
        void ErmittleVerfallsdatum(ServerParameter serverParameter);
    }
}
