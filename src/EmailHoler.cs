/*
 * Downloads every message of a connected POP3 mailbox into Mails, keyed by message number from 1
 * to the count, and can then mark them all for deletion. A missing connection or an empty mailbox
 * returns a short text instead. Failures for single messages do not stop the loop; their texts are
 * collected in _Nachrichten. Any download failure skips deletion and is returned. An empty return
 * means all mails were fetched and, if requested, deleted without error.
 */
using System;
using System.Collections.Generic;

namespace Implementationen
{
    public class EmailHoler : IEmailHoler
    {
        private IIposPop3Client _IPosPop3Client;
        private int _Anzahl;
        private string _Nachrichten;

        /// <summary>
        /// Replaced on each call that reaches the download; keeps its earlier value, or null, when
        /// HoleMails returns before that.
        /// </summary>
        public Dictionary<int, IIposMessage> Mails { get; private set; }

        public string HoleMails(IIposPop3Client iposPop3Client, bool mailsLoeschen)
        {
            _PruefeParameter(iposPop3Client);
            if (!_IPosPop3Client.Connected)
            {
                return "Keine Verbindung";
            }
            _Anzahl = _IPosPop3Client.GetMessageCount();
            if (_Anzahl == 0)
            {
                return "Keine Mails vorhanden";
            }
            _HoleMails();
            if (!string.IsNullOrEmpty(_Nachrichten))
            {
                return _Nachrichten;
            }
            _MailsLoeschen(mailsLoeschen);
            return _Nachrichten;
        }

        private void _MailsLoeschen(bool mailsLoeschen)
        {
            if (!mailsLoeschen)
            {
                return;
            }
            if (string.IsNullOrEmpty(_Nachrichten))
            {
                _Nachrichten = string.Empty;
            }
            for (int i = 1; i <= _Anzahl; i++)
            {
                try
                {
                    // Each message is fetched again before it is deleted, and only a non-null
                    // result is deleted.
                    var message = _IPosPop3Client.GetMessage(i);
                    if (message != null)
                    {
                        // POP3 only marks a deleted message; it is removed when the session ends
                        // with QUIT.
                        _IPosPop3Client.DeleteMessage(i);
                    }
                }
                catch (Exception exception)
                {
                    _Nachrichten += $"MailsLoeschen: Löschen der Mail {i} fehlgeschlagen: {exception.Message}\r\nStack trace:\r\n {exception.StackTrace}";
                }
            }
        }

        private void _PruefeParameter(IIposPop3Client iposPop3Client)
        {
            if (iposPop3Client == null)
            {
                throw new ArgumentNullException(nameof(iposPop3Client));
            }
            _IPosPop3Client = iposPop3Client;
        }

        private void _HoleMails()
        {
            _Nachrichten = string.Empty;
            Mails = new Dictionary<int, IIposMessage>();
            for (int i = 1; i <= _Anzahl; i++)
            {
                try
                {
                    var message = _IPosPop3Client.GetMessage(i);
                    // POP3 numbers messages from 1, which is why the loop and the keys start at 1.
                    Mails.Add(i, message);
                }
                catch (Exception exception)
                {
                    _Nachrichten += $"HoleMails: Mail {i} Abruf fehlgeschlagen: {exception.Message}\r\nStack trace:\r\n {exception.StackTrace}";
                }
            }
        }
    }
}
