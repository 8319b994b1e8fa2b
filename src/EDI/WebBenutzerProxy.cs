using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen;
using Implementationen.Verschluesselung;

namespace Implementationen.EDI
{
  /// <summary>
  /// Ein Proxy für den Webservicezugriff auf die Benutzerfunktionalität
  /// </summary>
  public class WebBenutzerProxy : WebProxyBasis<IBenutzerService>, IWebBenutzerProxy 
    {
    private LanvoroBenutzerAnlageParameter _BenutzerParameter;

    ///<summary>
    /// Parameterloser Konstruktor
    ///</summary>
    public WebBenutzerProxy() : base(){}

    /// <summary>
    /// Konstruktor für einen Proxy
    /// </summary>
    /// <param name="bindingFactory">TransportBindingFactory</param>
    /// <param name="cryptoProvider">Schnittstelle für einen CryptoProvider</param>
    /// <param name="mansService">Schnittstelle des MandantenService</param>
    public WebBenutzerProxy(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider,
      IMansService mansService)
      : base(bindingFactory, cryptoProvider, mansService) 
    {}

    /// <summary>
    /// Legt einen Benutzer für Lanvoro an, sofern dieser vorhanden ist.
    /// </summary>
    /// <param name="benutzerParameter">der Benutzerparametervektor der anzulegenden Benutzer</param>
    /// <returns>Liste der neuen Benutzer</returns>
    public List<LanvoroBenutzerStatus> LegeBenutzerFuerLanvoroAn(LanvoroBenutzerAnlageParameter benutzerParameter) 
    {
      // Order matters: the parameters are stored first, then customer GLN and number are encrypted
      // in place before the service call.
      _SpeichereParameter(benutzerParameter);
      _VerschluesseleMandantenDaten();
      return _LegeBenutzerAn();
    }

    private void _SpeichereParameter(LanvoroBenutzerAnlageParameter benutzerParameter) 
    {
      _BenutzerParameter = benutzerParameter;
    }

    private List<LanvoroBenutzerStatus> _LegeBenutzerAn()
    {
      var channel = _Channel.Invoke();
      var status = channel.LegeBenutzerFuerLanvoroAn(_BenutzerParameter);
      return status;
    }

    /// <summary>
    /// Mutates the caller's parameter object, so calling twice with the same instance encrypts the
    /// values twice.
    /// </summary>
    private void _VerschluesseleMandantenDaten() {
      _BenutzerParameter.KundenIln = _Verschluessel(_BenutzerParameter.KundenIln);
      _BenutzerParameter.KundenNr = _Verschluessel(_BenutzerParameter.KundenNr);
    }
  }
}
