namespace Implementationen.Verschluesselung
{
    /// <summary>
    /// Ver- und entschlüsselt Texte (Kundendaten an den Webkatalog, Web-Passwörter der Benutzer).
    /// </summary>
    public interface ICryptoProvider
    {
        /// <summary>
        /// Gibt den verschlüsselten Text zurück; null bleibt null.
        /// </summary>
        string Encrypt(string text);

        /// <summary>
        /// Gibt den Klartext eines mit Encrypt verschlüsselten Textes zurück; null bleibt null.
        /// </summary>
        string Decrypt(string text);
    }
}
