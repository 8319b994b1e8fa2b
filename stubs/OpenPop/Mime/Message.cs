// Stands in for OpenPop.Mime.Message of OpenPop.NET (not served by NuGet): a whole mail as
// IposMessage uses it (headers, part tree, raw bytes, finders, Save, ToMailMessage), parsed by
// MimeKit from the raw message.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    /// <summary>
    /// Eine Mail, aus ihren rohen Bytes gelesen.
    /// </summary>
    public class Message
    {
        private readonly MimeMessage _Mail;

        public Message(byte[] rawMessageContent)
        {
            RawMessage = rawMessageContent;
            using (var stream = new MemoryStream(rawMessageContent))
                _Mail = MimeMessage.Load(stream);
            Headers = new MessageHeader(_Mail.Headers);
            MessagePart = new MessagePart(_Mail.Body);
        }

        public MessageHeader Headers { get; }

        /// <summary>
        /// Der oberste Teil (bei Anhängen ein Multipart).
        /// </summary>
        public MessagePart MessagePart { get; }

        public byte[] RawMessage { get; }

        /// <summary>
        /// Absender, Empfänger, Betreff, der Text (HTML, wenn es keinen reinen Text gibt) und die
        /// Anhänge als System.Net.Mail-Nachricht.
        /// </summary>
        public MailMessage ToMailMessage()
        {
            var mail = new MailMessage { Subject = _Mail.Subject };
            var absender = _Mail.From.Mailboxes.FirstOrDefault();
            if (absender != null)
                mail.From = new MailAddress(absender.Address, absender.Name);
            foreach (var empfaenger in _Mail.To.Mailboxes)
                mail.To.Add(new MailAddress(empfaenger.Address, empfaenger.Name));
            foreach (var empfaenger in _Mail.Cc.Mailboxes)
                mail.CC.Add(new MailAddress(empfaenger.Address, empfaenger.Name));
            var text = FindFirstPlainTextVersion() ?? FindFirstHtmlVersion();
            if (text != null)
            {
                mail.Body = text.GetBodyAsText();
                mail.IsBodyHtml = text.ContentType.MediaType == "text/html";
            }
            foreach (var anhang in FindAllAttachments())
                mail.Attachments.Add(new Attachment(new MemoryStream(anhang.Body), anhang.FileName, anhang.ContentType.MediaType));
            return mail;
        }

        /// <summary>
        /// null, wenn es keinen Teil text/plain gibt.
        /// </summary>
        public MessagePart FindFirstPlainTextVersion()
        {
            return FindFirstMessagePartWithMediaType("text/plain");
        }

        public MessagePart FindFirstHtmlVersion()
        {
            return FindFirstMessagePartWithMediaType("text/html");
        }

        /// <summary>
        /// Die Textteile, die keine Anhänge sind.
        /// </summary>
        public List<MessagePart> FindAllTextVersions()
        {
            return MessagePart.AlleTeile().Where(t => t.IsText && !t.IsAttachment).ToList();
        }

        public List<MessagePart> FindAllAttachments()
        {
            return MessagePart.AlleTeile().Where(t => t.IsAttachment).ToList();
        }

        public MessagePart FindFirstMessagePartWithMediaType(string mediaType)
        {
            return FindAllMessagePartsWithMediaType(mediaType).FirstOrDefault();
        }

        public List<MessagePart> FindAllMessagePartsWithMediaType(string mediaType)
        {
            return MessagePart.AlleTeile().Where(t => string.Equals(t.ContentType.MediaType, mediaType, System.StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// Schreibt die rohe Mail in die Datei.
        /// </summary>
        public void Save(FileInfo file)
        {
            File.WriteAllBytes(file.FullName, RawMessage);
        }

        public void Save(Stream messageStream)
        {
            messageStream.Write(RawMessage, 0, RawMessage.Length);
        }
    }
}
