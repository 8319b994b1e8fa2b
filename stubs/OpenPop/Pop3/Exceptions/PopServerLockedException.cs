// Stands in for OpenPop.Pop3.Exceptions.PopServerLockedException of OpenPop.NET (not served by NuGet), caught by
// EmailAbruf; Pop3Client throws it in place of MailKit's error.
using System;

namespace OpenPop.Pop3.Exceptions
{
    /// <summary>
    /// The server answered [IN-USE]: the mailbox is locked.
    /// </summary>
    public class PopServerLockedException : Exception
    {
        public PopServerLockedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
