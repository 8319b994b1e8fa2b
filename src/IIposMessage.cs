/*
 * Wrapper contract over an OpenPop Message, whose Initialisiere takes that message. It exposes the
 * headers, the root part as IIposMessagePart, the raw bytes and conversion to a System.Net.Mail
 * MailMessage. It also covers part lookups by plain text, HTML, attachment or media type, and
 * saving to an IIposFileInfo or a Stream.
 */
using OpenPop.Mime;
using OpenPop.Mime.Header;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

namespace Implementationen
{
    public interface IIposMessage
    {
        void Initialisiere(Message message);

        MessageHeader Headers { get; }
        IIposMessagePart MessagePart { get; }
        byte[] RawMessage { get; }

        MailMessage ToMailMessage();
        
        IIposMessagePart FindFirstPlainTextVersion();
        IIposMessagePart FindFirstHtmlVersion();

        List<IIposMessagePart> FindAllTextVersions();
        List<IIposMessagePart> FindAllAttachments();

        IIposMessagePart FindFirstMessagePartWithMediaType(string mediaType);
        List<IIposMessagePart> FindAllMessagePartsWithMediaType(string mediaType);


        void Save(IIposFileInfo file);
        void Save(Stream messageStream);
    }
}
