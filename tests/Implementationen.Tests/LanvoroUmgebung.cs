namespace Implementationen.Tests
{
    /// <summary>
    /// Der Ersatz des Lanvoro-Portals (stubs/Lanvoro, HTTP auf 127.0.0.1:8735 über seiner
    /// lanvoro.json) für die Tests einer Klasse.
    /// </summary>
    public class LanvoroUmgebung : ErsatzUmgebung
    {
        public const int Port = 8735;

        public LanvoroUmgebung() : base("Lanvoro", Port)
        {
        }
    }
}
