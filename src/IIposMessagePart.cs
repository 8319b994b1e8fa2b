/*
 * Wrapper contract over an OpenPop MessagePart that mirrors its MIME headers (content type,
 * description, transfer encoding, id, disposition), body bytes and encoding, and multipart, text
 * and attachment flags. It also exposes the file name and child parts, decodes the body as text
 * and saves to an IIposFileInfo or a Stream.
 */
using OpenPop.Mime;
using OpenPop.Mime.Header;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;
using System.Text;

namespace Implementationen
{
    public interface IIposMessagePart
    {
        void Initialisiere(MessagePart messagePart);

        ContentType ContentType { get; }
        string ContentDescription { get; }
        ContentTransferEncoding ContentTransferEncoding { get; }
        string ContentId { get; }
        ContentDisposition ContentDisposition { get; }
        Encoding BodyEncoding { get; }
        byte[] Body { get; }
        
        bool IsMultiPart { get; }
        bool IsText { get; }
        bool IsAttachment { get; }

        string FileName { get; }

        /// <summary>
        /// Child parts come back as plain OpenPop MessagePart objects, not wrapped in
        /// IIposMessagePart.
        /// </summary>
        List<MessagePart> MessageParts { get; }

        string GetBodyAsText();
        void Save(IIposFileInfo file);
        void Save(Stream messageStream);
    }
}
