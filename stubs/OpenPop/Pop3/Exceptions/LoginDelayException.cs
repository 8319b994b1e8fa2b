// Stands in for OpenPop.Pop3.Exceptions.LoginDelayException of OpenPop.NET (not served by NuGet), caught by
// EmailAbruf; Pop3Client throws it in place of MailKit's error.
using System;

namespace OpenPop.Pop3.Exceptions
{
    /// <summary>
    /// The server answered [LOGIN-DELAY]: it enforces a delay between logins.
    /// </summary>
    public class LoginDelayException : Exception
    {
        public LoginDelayException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
