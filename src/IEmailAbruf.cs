/*
 * Contract that retrieves attachments for the given AbrufParameter and returns a string.
 */
namespace Implementationen
{
    public interface IEmailAbruf
    {
        string RufAnhaengeAb(AbrufParameter abrufParameter);
    }
}
