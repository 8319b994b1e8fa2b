/*
 * Forwards each POP3 call unchanged to the single OpenPop Pop3Client it holds and returns the
 * library's results as they are. The one exception is GetMessage, which wraps the fetched message
 * in a new IposMessage. The client is either created here or passed in, and Dispose disposes it in
 * both cases. As with OpenPop itself, a session connects, authenticates, reads or deletes
 * messages, and then disconnects.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Security;

using OpenPop.Mime.Header;
using OpenPop.Pop3;

namespace Implementationen
{
    /// <summary>
    /// Wrapper around the OpenPop POP3 client so that the mailbox can be replaced in tests;
    /// GetMessage returns the message wrapped in an IposMessage.
    /// </summary>
    public class IposPop3Client : IIposPop3Client
    {
        /// <summary>
        /// The wrapped client; its connection and session state is the state of this wrapper.
        /// </summary>
        private readonly Pop3Client _Pop3Client;

        /// <summary>
        /// Builds a fresh OpenPop client that is not connected yet.
        /// </summary>
        public IposPop3Client()
            : this(new Pop3Client())
        {
        }

        /// <summary>
        /// Takes over the given client; disposing this wrapper disposes that client too.
        /// </summary>
        public IposPop3Client(Pop3Client pop3Client)
        {
            _Pop3Client = pop3Client;
        }

        public bool Connected
        {
            get { return _Pop3Client.Connected; }
        }

        public bool ApopSupported
        {
            get { return _Pop3Client.ApopSupported; }
        }

        public void Connect(Stream stream)
        {
            _Pop3Client.Connect(stream);
        }

        public void Connect(string hostname, int port, bool useSsl)
        {
            _Pop3Client.Connect(hostname, port, useSsl);
        }

        public void Connect(string hostname, int port, bool useSsl, int receiveTimeout, int sendTimeout, RemoteCertificateValidationCallback certificateValidator)
        {
            _Pop3Client.Connect(hostname, port, useSsl, receiveTimeout, sendTimeout, certificateValidator);
        }

        public void Disconnect()
        {
            _Pop3Client.Disconnect();
        }

        public void Authenticate(string username, string password)
        {
            _Pop3Client.Authenticate(username, password);
        }

        public void Authenticate(string username, string password, AuthenticationMethod authenticationMethod)
        {
            _Pop3Client.Authenticate(username, password, authenticationMethod);
        }

        public int GetMessageCount()
        {
            return _Pop3Client.GetMessageCount();
        }

        /// <summary>
        /// The POP3 DELE command only marks the message; the server removes it when the session
        /// ends with Disconnect (QUIT).
        /// </summary>
        public void DeleteMessage(int messageNumber)
        {
            _Pop3Client.DeleteMessage(messageNumber);
        }

        public void DeleteAllMessages()
        {
            _Pop3Client.DeleteAllMessages();
        }

        public void NoOperation()
        {
            _Pop3Client.NoOperation();
        }

        /// <summary>
        /// Sends RSET, which clears every deletion mark set in the current session.
        /// </summary>
        public void Reset()
        {
            _Pop3Client.Reset();
        }

        public string GetMessageUid(int messageNumber)
        {
            return _Pop3Client.GetMessageUid(messageNumber);
        }

        public List<string> GetMessageUids()
        {
            return _Pop3Client.GetMessageUids();
        }

        public int GetMessageSize(int messageNumber)
        {
            return _Pop3Client.GetMessageSize(messageNumber);
        }

        public List<int> GetMessageSizes()
        {
            return _Pop3Client.GetMessageSizes();
        }

        /// <summary>
        /// Fetches the message and wraps it in a new IposMessage.
        /// </summary>
        public IIposMessage GetMessage(int messageNumber)
        {
            // The wrapper is created empty and filled through Initialisiere with the fetched
            // message; if the fetch throws, nothing is returned.
            var message = new IposMessage();
            message.Initialisiere(_Pop3Client.GetMessage(messageNumber));
            return message;
        }

        public byte[] GetMessageAsBytes(int messageNumber)
        {
            return _Pop3Client.GetMessageAsBytes(messageNumber);
        }

        public MessageHeader GetMessageHeaders(int messageNumber)
        {
            return _Pop3Client.GetMessageHeaders(messageNumber);
        }

        public Dictionary<string, List<string>> Capabilities()
        {
            return _Pop3Client.Capabilities();
        }

        /// <summary>
        /// Disposes the wrapped client, including one that was passed in from outside.
        /// </summary>
        public void Dispose()
        {
            _Pop3Client.Dispose();
        }
    }
}
