/*
 * Contract with StarteVerarbeitungFuer, Verarbeite and BeendeVerarbeitungFuer taking name or
 * name-value strings, plus Initialisiere for server parameters and SpeichereImportdaten for a full
 * file name.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdImportierer
    {
        void SpeichereImportdaten(string fullName);

        void StarteVerarbeitungFuer(string name);

        void Verarbeite(string name, string value);

        void BeendeVerarbeitungFuer(string name);

        void Initialisiere(ServerParameter serverParameter);
    }
}
