/*
 * Declares the Mans data service, adding nothing to IImplementation's members.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface IMansService : IImplementation<Mans>
    {
    }
}
