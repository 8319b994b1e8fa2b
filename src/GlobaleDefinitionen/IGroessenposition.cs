namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Größe mit ihrer Menge, etwa in einem Sortiment.
    /// </summary>
    public interface IGroessenposition
    {
        int Key { get; }
        int Menge { get; }
    }
}
