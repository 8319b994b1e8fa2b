/*
 * FTP configuration for Edem. It gets its settings through a configuration manager,
 * EdemFtpConfigurationManager by default, and filters files by extension.
 */
using System.Linq;
using ElvoNex.FTP;
using ElvoNex.Implementationen.Edifact.Export;

namespace Implementationen.EDI
{
  public class EdemFtpServerKonfiguration : FtpKonfigurationBasis
  {
    public EdemFtpServerKonfiguration() : this( new EdemFtpConfigurationManager() )
    {
    }

    public EdemFtpServerKonfiguration( IFtpConfigurationManager configurationManager ) : base( configurationManager )
    {
    }
    
    public override bool PasstDieDateiEndung( string dateiEndung )
    {
      // An empty _DateiEndungen list accepts every extension. Otherwise both sides are
      // upper-cased, so "asc" matches a listed "ASC".
      return !_DateiEndungen.Any() || _DateiEndungen.Any( x => x.ToUpper() == dateiEndung.ToUpper() );
    }
  }
}
