// Stands in for OpenPop.Pop3.Pop3Client of OpenPop.NET (not served by NuGet): the POP3 client that
// IposPop3Client wraps, with OpenPop's 1-based message numbers and exceptions, handing the
// protocol work on to MailKit's Pop3Client (0-based indexes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using MailKit.Net.Pop3;
using MailKit.Security;
using OpenPop.Mime;
using OpenPop.Mime.Header;
using OpenPop.Pop3.Exceptions;

namespace OpenPop.Pop3
{
    /// <summary>
    /// POP3-Client: Connect, dann Authenticate, dann die Nachrichten (Nummern ab 1). Löschungen
    /// werden erst mit Disconnect (QUIT) wirksam.
    /// </summary>
    public class Pop3Client : IDisposable
    {
        /// <summary>
        /// Wartezeit für Senden und Empfangen, wenn Connect keine nennt (ms).
        /// </summary>
        private const int _StandardWartezeit = 60000;

        private readonly MailKit.Net.Pop3.Pop3Client _Client = new MailKit.Net.Pop3.Pop3Client();

        public bool Connected
        {
            get { return _Client.IsConnected; }
        }

        public bool ApopSupported
        {
            get { return _Client.Capabilities.HasFlag(Pop3Capabilities.Apop); }
        }

        /// <summary>
        /// Spricht POP3 über einen schon verbundenen Stream.
        /// </summary>
        public void Connect(Stream stream)
        {
            // MailKit wants a host name; it only uses it for TLS and SASL, neither of which a
            // plain stream takes part in.
            _Verbinde(() => _Client.Connect(stream, "localhost", 0, SecureSocketOptions.None));
        }

        public void Connect(string hostname, int port, bool useSsl)
        {
            Connect(hostname, port, useSsl, _StandardWartezeit, _StandardWartezeit, null);
        }

        /// <summary>
        /// Ohne useSsl unverschlüsselt (kein STLS), mit useSsl TLS ab dem Verbindungsaufbau.
        /// </summary>
        public void Connect(string hostname, int port, bool useSsl, int receiveTimeout, int sendTimeout, RemoteCertificateValidationCallback certificateValidator)
        {
            _Client.Timeout = Math.Max(receiveTimeout, sendTimeout);
            _Client.ServerCertificateValidationCallback = certificateValidator;
            _Verbinde(() => _Client.Connect(hostname, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None));
        }

        /// <summary>
        /// Beendet die Sitzung mit QUIT, so dass als gelöscht markierte Nachrichten gelöscht werden.
        /// </summary>
        public void Disconnect()
        {
            _Client.Disconnect(true);
        }

        /// <summary>
        /// APOP, wenn der Server es anbietet, sonst USER und PASS.
        /// </summary>
        public void Authenticate(string username, string password)
        {
            Authenticate(username, password, AuthenticationMethod.Auto);
        }

        public void Authenticate(string username, string password, AuthenticationMethod authenticationMethod)
        {
            try
            {
                if (authenticationMethod == AuthenticationMethod.CramMd5)
                {
                    _Client.Authenticate(new SaslMechanismCramMd5(username, password));
                    return;
                }
                if (authenticationMethod == AuthenticationMethod.Apop && !ApopSupported)
                {
                    throw new NotSupportedException("The server does not support APOP.");
                }
                // Without SASL mechanisms MailKit uses APOP when the server offers it, otherwise
                // USER and PASS; without the APOP capability only USER and PASS.
                _Client.AuthenticationMechanisms.Clear();
                if (authenticationMethod == AuthenticationMethod.UsernameAndPassword)
                {
                    _Client.Capabilities &= ~Pop3Capabilities.Apop;
                }
                _Client.Authenticate(username, password);
            }
            catch (AuthenticationException exception)
            {
                throw _Anmeldefehler(exception.Message, exception);
            }
            catch (Pop3CommandException exception)
            {
                throw _Anmeldefehler(exception.StatusText ?? exception.Message, exception);
            }
        }

        public int GetMessageCount()
        {
            return _Client.GetMessageCount();
        }

        public void DeleteMessage(int messageNumber)
        {
            _Client.DeleteMessage(messageNumber - 1);
        }

        public void DeleteAllMessages()
        {
            _Client.DeleteAllMessages();
        }

        public void NoOperation()
        {
            _Client.NoOp();
        }

        public void Reset()
        {
            _Client.Reset();
        }

        public string GetMessageUid(int messageNumber)
        {
            return _Client.GetMessageUid(messageNumber - 1);
        }

        public List<string> GetMessageUids()
        {
            return _Client.GetMessageUids().ToList();
        }

        public int GetMessageSize(int messageNumber)
        {
            return _Client.GetMessageSize(messageNumber - 1);
        }

        public List<int> GetMessageSizes()
        {
            return _Client.GetMessageSizes().ToList();
        }

        public Message GetMessage(int messageNumber)
        {
            return new Message(GetMessageAsBytes(messageNumber));
        }

        /// <summary>
        /// Die Nachricht so, wie der Server sie schickt.
        /// </summary>
        public byte[] GetMessageAsBytes(int messageNumber)
        {
            using (var nachricht = _Client.GetStream(messageNumber - 1))
            using (var bytes = new MemoryStream())
            {
                nachricht.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        public MessageHeader GetMessageHeaders(int messageNumber)
        {
            return new MessageHeader(_Client.GetMessageHeaders(messageNumber - 1));
        }

        /// <summary>
        /// Die Fähigkeiten (CAPA) des Servers, je Name mit ihren Argumenten.
        /// </summary>
        public Dictionary<string, List<string>> Capabilities()
        {
            var faehigkeiten = new Dictionary<string, List<string>>();
            var namen = new Dictionary<Pop3Capabilities, string>
            {
                { Pop3Capabilities.Apop, "APOP" }, { Pop3Capabilities.Top, "TOP" }, { Pop3Capabilities.UIDL, "UIDL" },
                { Pop3Capabilities.User, "USER" }, { Pop3Capabilities.Pipelining, "PIPELINING" },
                { Pop3Capabilities.ResponseCodes, "RESP-CODES" }, { Pop3Capabilities.StartTLS, "STLS" },
                { Pop3Capabilities.UTF8, "UTF8" }, { Pop3Capabilities.Lang, "LANG" }
            };
            foreach (var name in namen.Where(n => _Client.Capabilities.HasFlag(n.Key)))
                faehigkeiten[name.Value] = new List<string>();
            if (_Client.Capabilities.HasFlag(Pop3Capabilities.Sasl))
                faehigkeiten["SASL"] = _Client.AuthenticationMechanisms.ToList();
            if (_Client.Capabilities.HasFlag(Pop3Capabilities.Expire))
                faehigkeiten["EXPIRE"] = new List<string> { _Client.ExpirePolicy.ToString() };
            if (_Client.Capabilities.HasFlag(Pop3Capabilities.LoginDelay))
                faehigkeiten["LOGIN-DELAY"] = new List<string> { _Client.LoginDelay.ToString() };
            if (!string.IsNullOrEmpty(_Client.Implementation))
                faehigkeiten["IMPLEMENTATION"] = new List<string> { _Client.Implementation };
            return faehigkeiten;
        }

        public void Dispose()
        {
            _Client.Dispose();
        }

        /// <summary>
        /// Kein Server unter Host und Port erreichbar: PopServerNotFoundException.
        /// </summary>
        private static void _Verbinde(Action verbinde)
        {
            try
            {
                verbinde();
            }
            catch (SocketException exception)
            {
                throw new PopServerNotFoundException("Server not found: " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Die Antwortcodes [IN-USE] und [LOGIN-DELAY] (RFC 2449) unterscheiden ein gesperrtes
        /// Postfach und eine Anmeldesperre von falschen Zugangsdaten.
        /// </summary>
        private static Exception _Anmeldefehler(string antwort, Exception exception)
        {
            if (antwort.IndexOf("[IN-USE]", StringComparison.OrdinalIgnoreCase) >= 0)
                return new PopServerLockedException(antwort, exception);
            if (antwort.IndexOf("[LOGIN-DELAY]", StringComparison.OrdinalIgnoreCase) >= 0)
                return new LoginDelayException(antwort, exception);
            return new InvalidLoginException(antwort, exception);
        }
    }
}
