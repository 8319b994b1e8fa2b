/*
 * Declares the mapper for the mail table with no members beyond the generic ones.
 */
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IMailMapper : IDatenMapper<Mail>
    {
    }
}
