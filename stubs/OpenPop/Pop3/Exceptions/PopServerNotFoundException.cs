// Stands in for OpenPop.Pop3.Exceptions.PopServerNotFoundException of OpenPop.NET (not served by NuGet), caught by
// EmailAbruf; Pop3Client throws it in place of MailKit's error.
using System;

namespace OpenPop.Pop3.Exceptions
{
    /// <summary>
    /// No POP3 server could be reached at the given host and port.
    /// </summary>
    public class PopServerNotFoundException : Exception
    {
        public PopServerNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
