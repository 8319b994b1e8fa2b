using GlobaleDefinitionen;

namespace GlobaleDefinitionen.Fabriken
{
    /// <summary>
    /// Invoke liefert die EDI-Fabrik, die das Programm in ElvoNex.Fabriken gesetzt hat.
    /// </summary>
    public static class EdiFabrik
    {
        public static IFabrik Invoke()
        {
            return ElvoNex.Fabriken.EdiFabrik();
        }
    }
}
