/*
 * Maps a requested EDI mapper interface to a new instance of its concrete mapper by comparing
 * typeof(T) with each interface in turn. Every call creates a fresh mapper. A type that is not
 * listed yields null, so callers must check the result before using it.
 */
using ElvoNex.GlobaleDefinitionen.Edi.Backend;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Erzeugt die Mapper der EDI-Tabellen.
    /// </summary>
    public static class DatenMapperFabrikDatenzugriffEdi
    {
        public static T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IEdemMapper))
                return new EdemMapper() as T;
            if (typeof(T) == typeof(IDiprMapper))
                return new DiprMapper() as T;
            if (typeof(T) == typeof(IOrdkMapper))
                return new OrdkMapper() as T;
            if (typeof(T) == typeof(IDadkMapper))
                return new DadkMapper() as T;
            if (typeof(T) == typeof(IFrggMapper))
                return new FrggMapper() as T;
            if (typeof(T) == typeof(IFzggMapper))
                return new FzggMapper() as T;
            if (typeof(T) == typeof(IKumsMapper))
                return new KumsMapper() as T;
            if (typeof(T) == typeof(IFwgrMapper))
                return new FwgrMapper() as T;
            if (typeof(T) == typeof(IEdexMapper))
                return new EdexMapper() as T;
            if (typeof(T) == typeof(IOrdcMapper))
                return new OrdcMapper() as T;
            if (typeof(T) == typeof(ILeinMapper))
                return new LeinMapper() as T;
            // This is reached for every unlisted T, including the concrete mapper classes
            // themselves, because the comparison is on the exact type.
            return null;
        }
    }
}
