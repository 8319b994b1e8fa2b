// Stands in for OpenPop.Pop3.Exceptions.InvalidLoginException of OpenPop.NET (not served by NuGet), caught by
// EmailAbruf; Pop3Client throws it in place of MailKit's error.
using System;

namespace OpenPop.Pop3.Exceptions
{
    /// <summary>
    /// The server did not accept the user's credentials (wrong user or password).
    /// </summary>
    public class InvalidLoginException : Exception
    {
        public InvalidLoginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
