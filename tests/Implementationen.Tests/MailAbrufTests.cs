/*
 * Tests fetching mail attachments over POP3. The first test writes a message into the Maildir,
 * inserts a mail row and runs MailVerarbeiter end to end, expecting only the matching attachment
 * in a numbered transfer subfolder and the message gone from the server. The filter test skips the
 * server and feeds a parsed message straight into AnhangSpeicherer. The last test calls
 * EmailClient with a wrong password. The mailbox is one directory shared by all server tests, so
 * each of them empties it first through _LeerePostfach and fills it with messages built by _Mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Implementationen.EDI.Edifact;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job W5/C1: Anhänge aus dem POP3-Postfach (dovecot auf 127.0.0.1, von tests/ausfuehren.sh
    /// gestartet, Maildir in EDI_POP3_POSTFACH) je mail-Zeile abholen; dann die Filterregeln der
    /// Anhänge und das falsche Passwort.
    /// </summary>
    [Collection("Umgebung")]
    public class MailAbrufTests
    {
        /// <summary>
        /// Maildir root shared with the POP3 server; messages are dropped into its new folder, and
        /// leftovers are looked for in both new and cur.
        /// </summary>
        private static readonly string _Postfach = Environment.GetEnvironmentVariable("EDI_POP3_POSTFACH");

        [Fact]
        public void MailVerarbeiter_legt_den_passenden_Anhang_ab_und_loescht_die_Mail()
        {
            // Any message left over from an earlier test would be fetched and filtered too, so the
            // mailbox is emptied first.
            _LeerePostfach();
            File.WriteAllText(Path.Combine(_Postfach, "new", "1.test"), _Mail(("IV0001.ASC", "Rechnung 1"), ("IV0001.pdf", "Kopie")));
            Umgebung.Leere("mail");
            // mail_mail 3 becomes the zero-padded subfolder "0003" under the transfer directory,
            // and mail_loeschen 1 goes with the expectation that the message is removed after
            // fetching.
            Umgebung.Sql(@"INSERT INTO mail (mail_mandant, mail_mail, mail_server, mail_login, mail_password, mail_ssl, mail_loeschen, mail_dateiextension, mail_dateifilter)
VALUES (1, 3, '127.0.0.1', 'edi', 'geheim', 0, 1, '.asc', 'IV#')");
            var transfer = Umgebung.NeuesVerzeichnis();

            var fehler = new MailVerarbeiter().RufeMailsVonServerAb(Umgebung.Parameter, transfer, "Invoic");

            Assert.False(fehler.HatFehler(), fehler.ToString());
            var invoic = Path.Combine(transfer, "0003", "Invoic");
            // The lower-case extension '.asc' still matches IV0001.ASC, while the PDF copy fails
            // the extension check, so exactly one file arrives.
            Assert.Equal(new[] { "IV0001.ASC" }, Directory.GetFiles(invoic).Select(Path.GetFileName));
            Assert.Equal("Rechnung 1", File.ReadAllText(Path.Combine(invoic, "IV0001.ASC")));
            Assert.Empty(Directory.GetFiles(Path.Combine(_Postfach, "new")).Concat(Directory.GetFiles(Path.Combine(_Postfach, "cur"))));
        }

        /// <summary>
        /// Endung ohne Rücksicht auf Groß-/Kleinschreibung am Ende des Namens, Namensanfang aus der
        /// '#'-Liste (ein leeres Stück am Ende lässt nicht jeden Namen durch), ein Name kürzer als
        /// die Endung passt nicht.
        /// </summary>
        [Fact]
        public void Anhaenge_werden_nach_Endung_und_Namensanfang_gefiltert()
        {
            var verzeichnis = Umgebung.NeuesVerzeichnis();
            var mail = new IposMessage();
            mail.Initialisiere(new OpenPop.Mime.Message(Encoding.UTF8.GetBytes(
                _Mail(("IV1.asc", "a"), ("RE2.ASC", "b"), ("XY3.ASC", "c"), ("IV4.pdf", "d"), ("REC", "e")))));
            // Traced: IV1.asc and RE2.ASC pass; XY3.ASC has no listed prefix, IV4.pdf has the
            // wrong extension, and REC is shorter than ".ASC".
            var parameter = new AbrufParameter { AnhangVerzeichnis = verzeichnis, DateiErweiterung = ".ASC", SuchDateinamen = "IV#RE#" };

            new AnhangSpeicherer().SpeichereDieAnhaenge(new Dictionary<int, IIposMessage> { { 1, mail } }, parameter);

            // Sorted because Directory.GetFiles gives no guaranteed order.
            Assert.Equal(new[] { "IV1.asc", "RE2.ASC" }, Directory.GetFiles(verzeichnis).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void Falsches_Passwort_meldet_die_abgelehnte_Anmeldung()
        {
            // The parameters go in as one XML string and the result is compared as text, so a
            // refused login comes back as a message string rather than an exception.
            var ergebnis = new EmailClient().RufeMailsMitAnhaengenAb(
                "<parameter><Timeout>30</Timeout><Server>127.0.0.1</Server><User>edi</User><Pw>falsch</Pw><Ssl>false</Ssl>" +
                $"<MailsLoeschen>true</MailsLoeschen><AnhangVerzeichnis>{Umgebung.NeuesVerzeichnis()}</AnhangVerzeichnis></parameter>");

            Assert.Equal("The server did not accept the user credentials!", ergebnis);
        }

        internal static void _LeerePostfach()
        {
            foreach (var datei in Directory.GetFiles(Path.Combine(_Postfach, "new")).Concat(Directory.GetFiles(Path.Combine(_Postfach, "cur"))))
                File.Delete(datei);
        }

        /// <summary>
        /// Eine Mail mit Text und den Anhängen (Name, Inhalt) in Base64.
        /// </summary>
        internal static string _Mail(params (string Name, string Inhalt)[] anhaenge)
        {
            // Raw multipart message with CRLF line ends: headers, a plain text part, then one
            // base64 part per attachment, with its name in Content-Disposition.
            var mail = new StringBuilder("From: lieferant@example.org\r\nTo: edi@example.org\r\nSubject: Rechnungen\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"grenze\"\r\n\r\n--grenze\r\nContent-Type: text/plain\r\n\r\nAnbei.\r\n");
            foreach (var anhang in anhaenge)
                mail.Append($"--grenze\r\nContent-Type: application/octet-stream\r\nContent-Disposition: attachment; filename=\"{anhang.Name}\"\r\n" +
                    $"Content-Transfer-Encoding: base64\r\n\r\n{Convert.ToBase64String(Encoding.UTF8.GetBytes(anhang.Inhalt))}\r\n");
            // The closing delimiter with trailing dashes ends the last part.
            return mail.Append("--grenze--\r\n").ToString();
        }
    }
}
