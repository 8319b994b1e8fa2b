// Stand-in for a user account of the Lanvoro portal (from lanvoro.json).
namespace Lanvoro
{
    /// <summary>
    /// Ein Benutzer des Portals mit seinem Passwort im Klartext.
    /// </summary>
    public class Portalbenutzer
    {
        public string Username { get; set; }

        public string Passwort { get; set; }
    }
}
