using GlobaleDefinitionen;

namespace GlobaleDefinitionen.Fabriken
{
    /// <summary>
    /// Zugang zur EDI-Fabrik, die das Programm in ElvoNex.Fabriken.EdiFabrik gesetzt hat.
    /// </summary>
    public static class EdiFabrik
    {
        public static IFabrik Invoke()
        {
            return ElvoNex.Fabriken.EdiFabrik();
        }
    }
}
