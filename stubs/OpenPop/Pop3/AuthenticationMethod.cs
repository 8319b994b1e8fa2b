// Stands in for OpenPop.Pop3.AuthenticationMethod of OpenPop.NET (not served by NuGet): the login
// method IIposPop3Client.Authenticate can be given; Pop3Client maps it onto MailKit.
namespace OpenPop.Pop3
{
    /// <summary>
    /// Anmeldeverfahren am POP3-Server.
    /// </summary>
    public enum AuthenticationMethod
    {
        /// <summary>USER und PASS.</summary>
        UsernameAndPassword,
        /// <summary>APOP (Passwort als MD5 mit dem Zeitstempel des Servers).</summary>
        Apop,
        /// <summary>APOP, wenn der Server es kann, sonst USER und PASS.</summary>
        Auto,
        /// <summary>SASL CRAM-MD5.</summary>
        CramMd5
    }
}
