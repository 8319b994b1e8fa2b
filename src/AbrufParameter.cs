/*
 * Plain settings bag for one mail fetch, filled by EmailClientBasis._ErstelleAus and read by
 * EmailAbruf for the POP3 login and by AnhangSpeicherer for saving attachments.
 */
namespace Implementationen
{
    public class AbrufParameter
    {
        public string AnhangVerzeichnis { get; set; }

        public string DateiErweiterung { get; set; }

        public string Server { get; set; }

        public int Port { get; set; }

        public string User { get; set; }

        public string Pw { get; set; }

        public bool Ssl { get; set; }

        public bool MailsLoeschen { get; set; }

        public string SuchDateinamen { get; set; }
    }
}
