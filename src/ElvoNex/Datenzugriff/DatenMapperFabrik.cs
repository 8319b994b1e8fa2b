namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Erzeugt die Mapper der allgemeinen Stammtabellen.
    /// </summary>
    public static class DatenMapperFabrik
    {
        public static T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IWaerMapper))
                return new WaerMapper() as T;
            return null;
        }
    }
}
