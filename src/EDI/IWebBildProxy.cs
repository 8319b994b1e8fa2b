using System.Collections.Generic;
using GlobaleDefinitionen;
using Implementationen.WebService;

namespace Implementationen.EDI
{
  /// <summary>
  /// Web service access to the article pictures of the web catalogue.
  /// </summary>
  public interface IWebBildProxy
  {
    /// <summary>
    /// The pictures of the articles carrying the EANs of the search parameters.
    /// </summary>
    IList<WebServiceBild> GetWebServiceBilder(WsArtikelListenSuchParameter suchparameter);
  }
}
