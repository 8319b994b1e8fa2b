using System.Collections.ObjectModel;
using System.ServiceModel;

namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Die Auftragshistorie: die Stände der Aufträge aus ihren Änderungen und die Bemerkung zum
    /// Auftrag.
    /// </summary>
    [ServiceContract]
    public interface IAuftragService
    {
        /// <summary>
        /// Je gewähltem Auftrag der aktuelle Stand und, nach der Auswahl, die Stände je Änderung,
        /// die Bestätigung und der ursprüngliche Auftrag; bei einem Fehler leer.
        /// </summary>
        [OperationContract]
        ObservableCollection<Auftrag> HoleAuftraegeFuer(ServerParameter parameter, Auswahl auswahl);

        /// <summary>
        /// Schreibt die Bemerkung in den Auftragskopf (bkop).
        /// </summary>
        [OperationContract]
        FehlerObjekt SpeichereBemerkung(ServerParameter serverParameter, int bestellNr, string bemerkung);
    }
}
