/*
 * Runs one complete POP3 attachment fetch: it checks the settings, opens and authenticates a
 * connection, lets IEmailHoler download the mails and then lets IAnhangSpeicherer save their
 * attachments. Each step's text result is kept in _Nachricht, and a non-empty text stops the chain
 * and is returned. Each of the three returns goes through _SchliesseVerbindung, so a still-open
 * connection is closed whenever the method returns normally.
 */
using ElvoNex;

using OpenPop.Pop3.Exceptions;

namespace Implementationen
{
    public class EmailAbruf : IEmailAbruf
    {
        private readonly IIposPop3Client _IposPop3Client;
        private readonly IEmailHoler _EmailHoler;
        private readonly IAnhangSpeicherer _AnhangSpeicherer;
        private AbrufParameter _AbrufParameter;
        private string _Nachricht;

        public EmailAbruf()
              : this(new IposPop3Client(), new EmailHoler(), new AnhangSpeicherer())
        {
        }

        public EmailAbruf(IIposPop3Client iposPop3Client, IEmailHoler emailHoler, IAnhangSpeicherer anhangSpeicherer)
        {
            _IposPop3Client = iposPop3Client;
            _EmailHoler = emailHoler;
            _AnhangSpeicherer = anhangSpeicherer;
        }

        public string RufAnhaengeAb(AbrufParameter abrufParameter)
        {
            // Throws before any network access if the settings are missing or lack a folder,
            // server or user.
            _PruefeAbrufParameter(abrufParameter);
            _Nachricht = string.Empty;
            if (_KonnteVerbindungNichtAufgebautWerden())
            {
                return _SchliesseVerbindung();
            }
            // An empty result means success. Texts such as "Keine Mails vorhanden" from EmailHoler
            // are returned as the outcome.
            _Nachricht = _EmailHoler.HoleMails(_IposPop3Client, _AbrufParameter.MailsLoeschen);
            if (!string.IsNullOrEmpty(_Nachricht))
            {
                return _SchliesseVerbindung();
            }
            // With EmailHoler, an empty message means _HoleMails ran, so Mails is set.
            LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"{_EmailHoler.Mails.Count} Emails abgeholt.", "Email", "IPOS");
            _Nachricht = _AnhangSpeicherer.SpeichereDieAnhaenge(_EmailHoler.Mails, _AbrufParameter);
            return _SchliesseVerbindung();
        }

        private string _SchliesseVerbindung()
        {
            if (_IposPop3Client.Connected)
            {
                _IposPop3Client.Disconnect();
            }
            return _Nachricht;
        }

        private bool _KonnteVerbindungNichtAufgebautWerden()
        {
            _Nachricht = string.Empty;
            try
            {
                // Closes a connection left open by an earlier call on the same client before
                // reconnecting.
                if (_IposPop3Client.Connected)
                {
                    _IposPop3Client.Disconnect();
                }
                _IposPop3Client.Connect(_AbrufParameter.Server, _AbrufParameter.Port, _AbrufParameter.Ssl);
                _IposPop3Client.Authenticate(_AbrufParameter.User, _AbrufParameter.Pw);
            }
            catch (InvalidLoginException)
            {
                // Only these four POP3 login errors become a message; any other exception from
                // Connect or Authenticate propagates to the caller.
                _Nachricht = "The server did not accept the user credentials!";
            }
            catch (PopServerNotFoundException)
            {
                _Nachricht = "The server could not be found";
            }
            catch (PopServerLockedException)
            {
                _Nachricht = "The mailbox is locked. It might be in use or under maintenance. Are you connected elsewhere?";
            }
            catch (LoginDelayException)
            {
                _Nachricht = "Login not allowed. Server enforces delay between logins. Have you connected recently?";
            }
            // True means failure: one of the catch blocks set a message.
            return !string.IsNullOrEmpty(_Nachricht);
        }

        private void _PruefeAbrufParameter(AbrufParameter abrufParameter)
        {
            if (abrufParameter == null)
            {
                throw new System.ArgumentNullException(nameof(abrufParameter));
            }
            // Empty strings are rejected like null, and the exception's parameter name carries the
            // property, e.g. "abrufParameter.Server". Pw and Port are not checked.
            if (string.IsNullOrEmpty(abrufParameter.AnhangVerzeichnis))
            {
                throw new System.ArgumentNullException($"{nameof(abrufParameter)}.AnhangVerzeichnis");
            }
            if (string.IsNullOrEmpty(abrufParameter.Server))
            {
                throw new System.ArgumentNullException($"{nameof(abrufParameter)}.Server");
            }
            if (string.IsNullOrEmpty(abrufParameter.User))
            {
                throw new System.ArgumentNullException($"{nameof(abrufParameter)}.User");
            }
            _AbrufParameter = abrufParameter;
        }

        public void Dispose()
        {
        }
    }
}
