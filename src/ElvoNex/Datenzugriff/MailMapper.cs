using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Die POP3-Postfächer der Tabelle mail.
    /// </summary>
    public class MailMapper : DatenMapper<Mail>, IMailMapper
    {
    }
}
