/*
 * Contract that fetches mails with attachments from a single parameter string and returns a
 * string.
 */
namespace Implementationen
{
    public interface IEmailClient
    {
        string RufeMailsMitAnhaengenAb(string parameterString);
    }
}
