using System;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt neue Guids (die Web-Passwörter neuer Lanvoro-Benutzer).
    /// </summary>
    public interface IGuidErzeuger
    {
        Guid ErzeugeGuid();
    }
}
