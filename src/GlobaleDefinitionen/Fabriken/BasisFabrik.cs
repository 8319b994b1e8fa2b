using GlobaleDefinitionen;

namespace GlobaleDefinitionen.Fabriken
{
    /// <summary>
    /// Zugang zur Basisfabrik, die das Programm in ElvoNex.Fabriken.BasisFabrik gesetzt hat.
    /// </summary>
    public static class BasisFabrik
    {
        public static IFabrik Invoke()
        {
            return ElvoNex.Fabriken.BasisFabrik();
        }
    }
}
