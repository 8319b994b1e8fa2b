/*
 * Service for Edem records. It passes FTP data queries to the IEdemMapper held by the base class.
 * The parameterless constructor gets the mapper from DatenMapperFabrikDatenzugriffEdi, and another
 * constructor also takes a session factory for the base.
 */
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen
{
  public class EdemImplementation : ImplementationenBasis<Edem, IEdemMapper>, IEdemService, IImplementation<Edem>
  {
    public EdemImplementation()
      : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IEdemMapper>())
    {
    }

    public EdemImplementation( IEdemMapper mapper )
      : base( mapper )
    {
    }

    public EdemImplementation( IEdemMapper mapper, IDbSessionFactory sessionFactory ) : base( mapper, sessionFactory )
    {
    }

    public ObservableCollection<Edem> ErmittleFtpDatenFuerDcc( ServerParameter parameter )
    {
      return Mapper.ErmittleFtpDatenFuerDcc( parameter );
    }

    /// <summary>
    /// The format string is passed to the mapper unchanged.
    /// </summary>
    public ObservableCollection<Edem> ErmittleFtpDatenFuer( ServerParameter parameter, string edemFormat )
    {
      return Mapper.ErmittleFtpDatenFuer( parameter, edemFormat );
    }
  }
}
