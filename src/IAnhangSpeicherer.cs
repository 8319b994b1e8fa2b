/*
 * Contract that saves the attachments of mails keyed by int, using AbrufParameter, and returns a
 * string.
 */
using System.Collections.Generic;

namespace Implementationen
{
    public interface IAnhangSpeicherer
    {
        string SpeichereDieAnhaenge(Dictionary<int, IIposMessage> mails, AbrufParameter abrufParameter);
    }
}
