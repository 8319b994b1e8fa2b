// Stands in for OpenPop.Mime.Header.MessageHeader of OpenPop.NET (not served by NuGet): the header
// block of a mail, over MimeKit's HeaderList. The module only passes it on (IposMessage.Headers,
// IIposPop3Client.GetMessageHeaders).
using MimeKit;

namespace OpenPop.Mime.Header
{
    /// <summary>
    /// Die Kopfzeilen einer Mail.
    /// </summary>
    public class MessageHeader
    {
        private readonly HeaderList _Kopfzeilen;

        internal MessageHeader(HeaderList kopfzeilen)
        {
            _Kopfzeilen = kopfzeilen;
        }

        /// <summary>
        /// Die Kopfzeilen, wie sie in der Mail stehen.
        /// </summary>
        public override string ToString()
        {
            return _Kopfzeilen.ToString();
        }
    }
}
