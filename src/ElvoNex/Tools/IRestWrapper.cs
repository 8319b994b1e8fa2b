using GlobaleDefinitionen;

namespace ElvoNex.Tools
{
    /// <summary>
    /// Ruft eine REST-Api auf: erst Adresse und Benutzer setzen und den Client initialisieren,
    /// dann je Aufruf den Request initialisieren, Body und Header setzen und ausführen. Die Antwort
    /// des letzten Aufrufs steht in Antwort.
    /// </summary>
    public interface IRestWrapper
    {
        /// <summary>
        /// Die Basisadresse der Api (mit http://); die Ressourcen der Aufrufe hängen daran.
        /// </summary>
        void SetzeUrl(string url);

        /// <summary>
        /// Benutzer und Passwort, mit denen sich der Client anmeldet, wenn der Server danach fragt.
        /// </summary>
        void SetzeBenutzer(string benutzer, string passwort);

        /// <summary>
        /// Übernimmt Adresse und Benutzer für die folgenden Aufrufe.
        /// </summary>
        void InitialisiereRestClient();

        /// <summary>
        /// Beginnt einen neuen Aufruf ohne Body und Header.
        /// </summary>
        void InitialisiereRestRequest();

        /// <summary>
        /// Der Body (JSON) des nächsten Aufrufs.
        /// </summary>
        void SetzeBody(string body);

        void SetzeHeader(string name, string wert);

        /// <summary>
        /// POST an die Ressource; ein Fehler des Aufrufs oder ein Status außerhalb 2xx kommt im
        /// Fehlerobjekt zurück.
        /// </summary>
        FehlerObjekt FuehrePostAus(string ressource);

        /// <summary>
        /// GET an die Ressource; ein Fehler des Aufrufs oder ein Status außerhalb 2xx kommt im
        /// Fehlerobjekt zurück.
        /// </summary>
        FehlerObjekt FuehreGetAus(string ressource);

        /// <summary>
        /// Der Text der Antwort des letzten Aufrufs (auch bei einem Fehlerstatus), sonst leer.
        /// </summary>
        string Antwort { get; }
    }
}
