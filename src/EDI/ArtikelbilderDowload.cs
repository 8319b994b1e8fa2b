using System.ServiceModel;
using System.ServiceModel.Activation;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI.Artikelimport;

namespace Implementationen.EDI
{
  /// <summary>
  /// Servicevertrag
  ///
  /// Diese Klasse implementiert den konkreten Servicevertrag von WCF.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
  public class ArtikelbilderDowload : IArtikelbilderDowloadService
  {
    /// <summary>
    /// All work is delegated to this importer; the parameterless constructor supplies the default
    /// one, and the mock constructor lets tests inject a substitute.
    /// </summary>
    private readonly IArtikelbilderImportierer _ArtikelbilderImportierer;

    /// <summary>
    /// Info.
    /// </summary>
    public string Info { get; set; }

    /// <summary>
    /// Standardkonstruktor.
    /// </summary>
    public ArtikelbilderDowload() : this(new ArtikelbilderImportierer())
    {
    }

    /// <summary>
    /// Konstruktor zum Mock.
    /// </summary>
    /// <param name="artikelbilderImportierer"></param>
    public ArtikelbilderDowload(IArtikelbilderImportierer artikelbilderImportierer)
    {
      _ArtikelbilderImportierer = artikelbilderImportierer;
    }

    /// <summary>
    /// Lade
    ///
    /// Läd die Bilddaten direkt vom Webkatalog-Server herunter und
    /// legt diese in den entsprechenden Ornder auf dem Server ab.
    /// </summary>
    /// <param name="serverParameter">Parameter mit dem die Daten ermittelt
    /// werden. Editor, Mandant etc.</param>
    /// <returns>Die heruntergeladenen Bilder-Daten.</returns>
    [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
    public BilderListenDowloadInfo Lade(ServerParameter serverParameter)
    {
      // The result of the importer is returned unchanged; any exception it throws reaches the
      // WCF caller as a fault without its details.
      return _ArtikelbilderImportierer.Importiere(serverParameter);
    }
  }
}
