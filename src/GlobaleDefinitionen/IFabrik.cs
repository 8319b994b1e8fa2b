namespace GlobaleDefinitionen
{
    /// <summary>
    /// Erzeugt die Implementation zu einer Schnittstelle, wahlweise abhängig von einem Parameter.
    /// Unbekannte Typen ergeben null.
    /// </summary>
    public interface IFabrik
    {
        T Erzeuge<T>() where T : class;

        T Erzeuge<T>(object parameter) where T : class;
    }
}
