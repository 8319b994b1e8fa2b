/*
 * Abstraction over an OpenPop POP3 client, covering connection by stream or by host and port with
 * optional SSL, timeouts and certificate validation. It also covers authentication, message
 * counts, retrieval, deletion, UIDs, sizes, headers and capabilities, with retrieved messages
 * wrapped as IIposMessage.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using OpenPop.Mime.Header;
using OpenPop.Pop3;

namespace Implementationen
{
    public interface IIposPop3Client
    {
        bool Connected { get; }
        bool ApopSupported { get; }
                
        void Connect(Stream stream);
        void Connect(string hostname, int port, bool useSsl);
        /// <summary>
        /// The callback decides whether the server's TLS certificate is accepted.
        /// </summary>
        void Connect(string hostname, int port, bool useSsl, int receiveTimeout, int sendTimeout, RemoteCertificateValidationCallback certificateValidator);

        void Disconnect();
        void Authenticate(string username, string password);
        void Authenticate(string username, string password, AuthenticationMethod authenticationMethod);

        int GetMessageCount();

        /// <summary>
        /// In POP3, deleted messages are only marked until the session ends, and Reset clears those
        /// marks.
        /// </summary>
        void DeleteMessage(int messageNumber);
        void DeleteAllMessages();

        void NoOperation();
        void Reset();

        string GetMessageUid(int messageNumber);
        List<string> GetMessageUids();
        int GetMessageSize(int messageNumber);
        List<int> GetMessageSizes();

        /// <summary>
        /// POP3 numbers messages from 1 within the current session.
        /// </summary>
        IIposMessage GetMessage(int messageNumber);
        byte[] GetMessageAsBytes(int messageNumber);
        MessageHeader GetMessageHeaders(int messageNumber);

        Dictionary<string, List<string>> Capabilities();
                
        /// <summary>
        /// Declared directly rather than through IDisposable, so a using statement cannot take this
        /// interface type.
        /// </summary>
        void Dispose();
    }
}
