using System;

namespace Implementationen
{
    /// <summary>
    /// Die aktuelle Zeit. Jetzt lässt sich ersetzen, damit ein Lauf zu einer festen Zeit
    /// nachgestellt werden kann.
    /// </summary>
    public static class DatumsBereitsteller
    {
        public static Func<DateTime> Jetzt { get; set; } = () => DateTime.Now;
    }
}
