/*
 * Wraps an OpenPop MessagePart behind IIposMessagePart and forwards each property and method to
 * it. Initialisiere must run first; the parts returned by IposMessage already have it called.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;
using System.Text;

using OpenPop.Mime;
using OpenPop.Mime.Header;

namespace Implementationen
{
    public class IposMessagePart : IIposMessagePart
    {
        private MessagePart _MessagePart;

        public void Initialisiere(MessagePart messagePart)
        {
            _MessagePart = messagePart;
        }

        public ContentType ContentType
        {
            get { return _MessagePart.ContentType; }
        }

        public string ContentDescription
        {
            get { return _MessagePart.ContentDescription; }
        }

        public ContentTransferEncoding ContentTransferEncoding
        {
            get { return _MessagePart.ContentTransferEncoding; }
        }

        public string ContentId
        {
            get { return _MessagePart.ContentId; }
        }

        public ContentDisposition ContentDisposition
        {
            get { return _MessagePart.ContentDisposition; }
        }

        public Encoding BodyEncoding
        {
            get { return _MessagePart.BodyEncoding; }
        }

        public byte[] Body
        {
            get { return _MessagePart.Body; }
        }

        public bool IsMultiPart
        {
            get { return _MessagePart.IsMultiPart; }
        }

        public bool IsText
        {
            get { return _MessagePart.IsText; }
        }

        public bool IsAttachment
        {
            get { return _MessagePart.IsAttachment; }
        }

        /// <summary>
        /// AnhangSpeicherer uses this for its extension and prefix checks and, through
        /// IposFileInfo, as the name of the saved file.
        /// </summary>
        public string FileName
        {
            get { return _MessagePart.FileName; }
        }

        /// <summary>
        /// Returns the raw OpenPop parts, not IposMessagePart wrappers, so nested parts bypass this
        /// interface.
        /// </summary>
        public List<MessagePart> MessageParts
        {
            get { return _MessagePart.MessageParts; }
        }

        public string GetBodyAsText()
        {
            return _MessagePart.GetBodyAsText();
        }

        public void Save(IIposFileInfo file)
        {
            // Saves to the path that IposFileInfo.Initialisiere set; AnhangSpeicherer deletes any
            // existing file there first.
            _MessagePart.Save(file.DateiInfo);
        }

        public void Save(Stream messageStream)
        {
            _MessagePart.Save(messageStream);
        }
    }
}
