/*
 * Adapts an OpenPop Message to IIposMessage by forwarding each member to the wrapped message.
 * Every method that returns a part wraps the OpenPop MessagePart in a new IposMessagePart, and the
 * list methods build a new list on each call. Initialisiere must be called first; until then every
 * member throws, because _Message is null.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

using OpenPop.Mime;
using OpenPop.Mime.Header;

namespace Implementationen
{
    public class IposMessage : IIposMessage
    {
        private Message _Message;
        public void Initialisiere(Message message)
        {
            _Message = message;
        }

        public MessageHeader Headers
        {
            get { return _Message.Headers; }
        }

        public IIposMessagePart MessagePart
        {
            // Creates a new wrapper on every read, so two reads give different wrapper objects.
            get
            {
                var messagePart = new IposMessagePart();
                messagePart.Initialisiere(_Message.MessagePart);
                return messagePart;
            }
        }

        public byte[] RawMessage
        {
            get { return _Message.RawMessage; }
        }

        public MailMessage ToMailMessage()
        {
            return _Message.ToMailMessage();
        }

        public IIposMessagePart FindFirstPlainTextVersion()
        {
            var iposMsgPart = new IposMessagePart();
            // If OpenPop finds no plain-text part, a wrapper is still returned but holds null, so
            // the problem only shows when one of its members is used.
            iposMsgPart.Initialisiere(_Message.FindFirstPlainTextVersion());
            return iposMsgPart;
        }

        public IIposMessagePart FindFirstHtmlVersion()
        {
            var iposMsgPart = new IposMessagePart();
            iposMsgPart.Initialisiere(_Message.FindFirstHtmlVersion());
            return iposMsgPart;
        }

        public List<IIposMessagePart> FindAllTextVersions()
        {
            var liste = new List<IIposMessagePart>();
            var messageParts = _Message.FindAllTextVersions();
            foreach (var messagePart in messageParts)
            {
                var iposMsg = new IposMessagePart();
                iposMsg.Initialisiere(messagePart);
                liste.Add(iposMsg);
            }
            return liste;
        }

        public List<IIposMessagePart> FindAllAttachments()
        {
            var liste = new List<IIposMessagePart>();
            // AnhangSpeicherer calls this once per mail and filters the wrapped parts by FileName.
            var messageParts = _Message.FindAllAttachments();
            foreach (var messagePart in messageParts)
            {
                var iposMsg = new IposMessagePart();
                iposMsg.Initialisiere(messagePart);
                liste.Add(iposMsg);
            }
            return liste;
        }

        public IIposMessagePart FindFirstMessagePartWithMediaType(string mediaType)
        {
            var iposMsgPart = new IposMessagePart();
            // As with the plain-text lookup, a missing part gives a wrapper around null.
            iposMsgPart.Initialisiere(_Message.FindFirstMessagePartWithMediaType(mediaType));
            return iposMsgPart;
        }

        public List<IIposMessagePart> FindAllMessagePartsWithMediaType(string mediaType)
        {
            var liste = new List<IIposMessagePart>();
            var messageParts = _Message.FindAllMessagePartsWithMediaType(mediaType);
            foreach (var messagePart in messageParts)
            {
                var iposMsg = new IposMessagePart();
                iposMsg.Initialisiere(messagePart);
                liste.Add(iposMsg);
            }
            return liste;
        }

        public void Save(IIposFileInfo file)
        {
            // file must already be initialised so that DateiInfo points at the target; this saves
            // the whole message, not a single part.
            _Message.Save(file.DateiInfo);
        }

        public void Save(Stream messageStream)
        {
            _Message.Save(messageStream);
        }
    }
}
