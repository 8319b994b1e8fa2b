/*
 * Contract with Initialisiere for server parameters, methods taking a TdArtikel with its TdModell
 * list and a TdKopf with a file name, and Speichere.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdDatenImportierer
    {
        void UebernehmeArtikeldatenAus(TdArtikel artikel, IList<TdModell> modelle);
        void UebernehmeKopfdatenAus(TdKopf kopf, string fullName);

        void Speichere();

        void Initialisiere(ServerParameter serverParameter);
    }
}
