/*
 * ErstelleNeuesElement prepares a new record in memory only. The record gets the caller's mandant,
 * a key from the key generator (set up for table stkz by the default constructor) and status Neu.
 * Reading and saving come from the base class.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und legt Sortimentskennzeichen (stkz) an.
    /// </summary>
    public class StkzImplementation : ImplementationenBasis<Stkz, IDatenMapper<Stkz>>, IStkzService
    {
        private readonly ISchluesselGenerator _SchluesselGenerator;

        public StkzImplementation() : this(new DatenMapper<Stkz>(), new DbSessionFactory(), new SchluesselGenerator("stkz"))
        {
        }

        public StkzImplementation(IDatenMapper<Stkz> mapper, IDbSessionFactory sessionFactory, ISchluesselGenerator schluesselGenerator) : base(mapper, sessionFactory)
        {
            _SchluesselGenerator = schluesselGenerator;
        }

        public Stkz ErstelleNeuesElement(ServerParameter serverParameter)
        {
            // Each call asks the generator for a key, whether or not the element is later saved.
            return new Stkz
            {
                stkz_mandant = serverParameter.Mandant,
                stkz_key_stkz = _SchluesselGenerator.HoleSchluesselFuer(serverParameter),
                Status = ElementStatus.Neu
            };
        }
    }
}
