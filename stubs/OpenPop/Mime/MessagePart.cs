// Stands in for OpenPop.Mime.MessagePart of OpenPop.NET (not served by NuGet): one part of a mail
// as IposMessagePart uses it (content headers, decoded body, sub-parts, Save), over a MimeKit
// entity.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    /// <summary>
    /// Ein Teil einer Mail: ein Blatt mit dekodiertem Inhalt oder ein Multipart mit Unterteilen.
    /// </summary>
    public class MessagePart
    {
        /// <summary>
        /// Name eines Teils, der keinen Dateinamen trägt.
        /// </summary>
        private const string _OhneName = "(no name)";

        private readonly MimeEntity _Teil;

        internal MessagePart(MimeEntity teil)
        {
            _Teil = teil;
            IsMultiPart = teil is Multipart;
            MessageParts = IsMultiPart ? ((Multipart)teil).Select(t => new MessagePart(t)).ToList() : null;
            Body = IsMultiPart ? null : _Dekodiere(teil);
        }

        public System.Net.Mime.ContentType ContentType
        {
            get
            {
                var contentType = new System.Net.Mime.ContentType(_Teil.ContentType.MimeType);
                foreach (var parameter in _Teil.ContentType.Parameters)
                    contentType.Parameters[parameter.Name] = parameter.Value;
                return contentType;
            }
        }

        public string ContentDescription
        {
            get { return _Teil.Headers[HeaderId.ContentDescription]; }
        }

        /// <summary>
        /// Ohne Angabe in der Mail 7bit.
        /// </summary>
        public ContentTransferEncoding ContentTransferEncoding
        {
            get
            {
                switch ((_Teil as MimePart)?.ContentTransferEncoding)
                {
                    case ContentEncoding.EightBit:
                        return ContentTransferEncoding.EightBit;
                    case ContentEncoding.QuotedPrintable:
                        return ContentTransferEncoding.QuotedPrintable;
                    case ContentEncoding.Base64:
                        return ContentTransferEncoding.Base64;
                    case ContentEncoding.Binary:
                        return ContentTransferEncoding.Binary;
                    default:
                        return ContentTransferEncoding.SevenBit;
                }
            }
        }

        public string ContentId
        {
            get { return _Teil.ContentId; }
        }

        /// <summary>
        /// null, wenn die Mail für den Teil keine Content-Disposition angibt.
        /// </summary>
        public System.Net.Mime.ContentDisposition ContentDisposition
        {
            get
            {
                if (_Teil.ContentDisposition == null)
                    return null;
                var disposition = new System.Net.Mime.ContentDisposition { DispositionType = _Teil.ContentDisposition.Disposition };
                if (_Teil.ContentDisposition.FileName != null)
                    disposition.FileName = _Teil.ContentDisposition.FileName;
                return disposition;
            }
        }

        /// <summary>
        /// Der Zeichensatz aus dem Content-Type, ohne Angabe US-ASCII.
        /// </summary>
        public Encoding BodyEncoding
        {
            get { return _Teil.ContentType.CharsetEncoding ?? Encoding.ASCII; }
        }

        /// <summary>
        /// Der dekodierte Inhalt; null bei einem Multipart.
        /// </summary>
        public byte[] Body { get; }

        public bool IsMultiPart { get; }

        public bool IsText
        {
            get { return _Teil.ContentType.MediaType.ToLowerInvariant() == "text"; }
        }

        /// <summary>
        /// Ein Blatt, das als Anhang bezeichnet ist oder kein Text ist.
        /// </summary>
        public bool IsAttachment
        {
            get { return !IsMultiPart && (_Teil.IsAttachment || !IsText); }
        }

        /// <summary>
        /// Der Dateiname aus Content-Disposition oder Content-Type, sonst "(no name)".
        /// </summary>
        public string FileName
        {
            get { return (_Teil as MimePart)?.FileName ?? _Teil.ContentType.Name ?? _OhneName; }
        }

        /// <summary>
        /// Die Unterteile eines Multiparts; null bei einem Blatt.
        /// </summary>
        public List<MessagePart> MessageParts { get; }

        public string GetBodyAsText()
        {
            return BodyEncoding.GetString(Body);
        }

        /// <summary>
        /// Schreibt den dekodierten Inhalt in die Datei.
        /// </summary>
        public void Save(FileInfo file)
        {
            using (var stream = file.Create())
                Save(stream);
        }

        public void Save(Stream messageStream)
        {
            messageStream.Write(Body, 0, Body.Length);
        }

        /// <summary>
        /// Alle Teile unterhalb dieses (dieser eingeschlossen), in der Reihenfolge der Mail.
        /// </summary>
        internal IEnumerable<MessagePart> AlleTeile()
        {
            yield return this;
            foreach (var teil in MessageParts ?? new List<MessagePart>())
                foreach (var unterteil in teil.AlleTeile())
                    yield return unterteil;
        }

        private static byte[] _Dekodiere(MimeEntity teil)
        {
            using (var inhalt = new MemoryStream())
            {
                var mimePart = teil as MimePart;
                if (mimePart != null)
                    mimePart.Content?.DecodeTo(inhalt);
                else
                    ((MimeKit.MessagePart)teil).Message.WriteTo(inhalt);
                return inhalt.ToArray();
            }
        }
    }
}
