namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Erzeugt die Mapper und Ausführer der Datenzugriffsschicht (allgemeine Stammtabellen)
    /// nach ihrer Schnittstelle.
    /// </summary>
    public static class DatenMapperFabrik
    {
        public static T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IFiliMapper))
                return new FiliMapper() as T;
            if (typeof(T) == typeof(IAusfuehrerDispoAenderung))
                return new AusfuehrerDispoAenderung() as T;
            if (typeof(T) == typeof(IWaerMapper))
                return new WaerMapper() as T;
            return null;
        }
    }
}
