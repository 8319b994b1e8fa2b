/*
 * Contract exposing read-only Impa and Impg lists as Artikel and Groessen, loading for an Impk
 * header through LadeFuer, and saving a header with both lists through Speichere, which returns a
 * FehlerObjekt.
 */
using System.Collections.Generic;

namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface IImportArtikelImplementation
    {
        IList<Impa> Artikel { get; }

        IList<Impg> Groessen { get; }

        FehlerObjekt Speichere(ServerParameter serverparameter, Impk kopf, IList<Impa> artikel, IList<Impg> groessen);

        void LadeFuer(ServerParameter serverparameter, Impk kopf);
    }
}
