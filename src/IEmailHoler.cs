/*
 * Contract that fetches mails through an IIposPop3Client, with a mailsLoeschen flag, and exposes
 * them keyed by int in Mails.
 */
using System.Collections.Generic;

namespace Implementationen
{
    public interface IEmailHoler
    {
        Dictionary<int, IIposMessage> Mails { get; }
        string HoleMails(IIposPop3Client iposPop3Client, bool mailsLoeschen);
    }
}
