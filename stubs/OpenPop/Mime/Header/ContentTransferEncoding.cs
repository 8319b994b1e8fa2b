// Stands in for OpenPop.Mime.Header.ContentTransferEncoding of OpenPop.NET (not served by NuGet):
// how a part's body was encoded in the mail, as IposMessagePart hands it on.
namespace OpenPop.Mime.Header
{
    /// <summary>
    /// Content-Transfer-Encoding eines Teils der Mail.
    /// </summary>
    public enum ContentTransferEncoding
    {
        SevenBit,
        EightBit,
        QuotedPrintable,
        Base64,
        Binary
    }
}
