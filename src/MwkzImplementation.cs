/*
 * Data service for VAT codes (mwkz) built entirely on the base class. The second constructor
 * accepts mapper and session factory from outside, and the first uses the default mapper.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Mehrwertsteuerkennzeichen (mwkz).
    /// </summary>
    public class MwkzImplementation : ImplementationenBasis<Mwkz, IDatenMapper<Mwkz>>, IMwkzService
    {
        public MwkzImplementation() : base(new DatenMapper<Mwkz>())
        {
        }

        public MwkzImplementation(IDatenMapper<Mwkz> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
