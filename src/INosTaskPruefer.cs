/*
 * Contract deciding from a Nose setting whether bookings should be generated.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosTaskPruefer  
    {
        bool SollenBuchungenErzeugtWerden(Nose pos);
    }
}
