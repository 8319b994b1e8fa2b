/*
 * Creates users for Lanvoro and saves the ones that were accepted. It loads the request data from
 * the data determiner and checks that customer number, ILN and Mitg are filled. It then sends the
 * users through the web proxy, reads the returned per-user statuses, drops each rejected user from
 * the determiner's user list, and saves the local user list through the Benu service. Logeintrag
 * collects all error text, and an empty Logeintrag at the end means success. Each LegeBenutzerAn
 * call resets this state, and its steps rely on the fields set by the steps before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  public class LanvoroAnlageImplementation : ILanvoroAnlageImplementation
  {
    private readonly ILanvoroAufrufDatenErmittler _DatenErmittler;
    private readonly IBenuService _BenuImplementation;
    private readonly IWebBenutzerProxy _WebBenutzerProxy;
    private ServerParameter _ServerParameter;
    private LanvoroBenutzerAnlageParameter _BenutzerParameter;
    private List<LanvoroBenutzerStatus> _BenutzerStatus;
    private List<Benu> _BenutzerListe;

    public string Logeintrag { get; private set; }

    public LanvoroAnlageImplementation()
      : this(new LanvoroAufrufDatenErmittler(), 
             new BenuImplementation(), 
             new WebBenutzerProxy())
    {
    }   

    public LanvoroAnlageImplementation(ILanvoroAufrufDatenErmittler datenErmittler, 
                                        IBenuService benuImplementation, 
                                        IWebBenutzerProxy webBenutzerProxy)
    {
      _DatenErmittler = datenErmittler;
      _BenuImplementation = benuImplementation;
      _WebBenutzerProxy = webBenutzerProxy;
    }

    /// <summary>
    /// Throws ArgumentNullException for a null serverParameter. Returns false when the customer
    /// data are incomplete or when any later step left text in Logeintrag. Returns true when there
    /// is nothing to create.
    /// </summary>
    public bool LegeBenutzerAn(ServerParameter serverParameter)
    {
      _PruefeParameter(serverParameter);
      _InitialisiereImplementation();

      if(!_ErmittleAnlagedaten())
      {
        return false;
      }

      return _LegeBenutzerAn();
    }

    private void _PruefeParameter(ServerParameter serverParameter)
    {
      if(serverParameter == null)
      {
        throw new ArgumentNullException("serverParameter");
      }

      _ServerParameter = serverParameter;
    }

    /// <summary>
    /// Clears the log text and the status list so results from an earlier call don't leak into this
    /// one.
    /// </summary>
    private void _InitialisiereImplementation()
    {
      Logeintrag = string.Empty;
      _BenutzerStatus = new List<LanvoroBenutzerStatus>();
    }

    private bool _ErmittleAnlagedaten()
    {
      _BenutzerParameter = _DatenErmittler.ErmittleBenutzerFuerDieAnlage(_ServerParameter);

      // All three customer fields must hold non-whitespace text; otherwise an error is logged and
      // nothing is sent to the web service.
      if(_BenutzerParameter == null || string.IsNullOrWhiteSpace(_BenutzerParameter.KundenNr) ||
        string.IsNullOrWhiteSpace(_BenutzerParameter.KundenIln) || string.IsNullOrWhiteSpace(_BenutzerParameter.KundenMitg))
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, "Mandantendaten nicht vollständig eingetragen (Vertriebskundenummer, Iln, Mitg)", _ServerParameter.UserId, "BenutzerService");
        return false;
      }

      _BenutzerListe = _DatenErmittler.BenutzerListe;

      return true;
    }

    private bool _LegeBenutzerAn()
    {
      // An empty request or an empty local user list counts as success, with no web call and no
      // save.
      if(_BenutzerParameter.Benutzer == null || !_BenutzerParameter.Benutzer.Any())
      {
        return true;
      }

      if(_BenutzerListe == null || !_BenutzerListe.Any())
      {
        return true;
      }

      _LegeBenutzerFuerLanvoroAn();
      _WerteErgebnisAus();
      _AktualisiereAngeleteBenutzer();

      // Evaluation and saving report failures only by writing to Logeintrag, so any text there
      // turns the result into false.
      return string.IsNullOrWhiteSpace(Logeintrag);
    }

    /// <summary>
    /// On an exception the status list keeps the empty list from initialisation, so
    /// _WerteErgebnisAus replaces this message with the "no user created" message and the save step
    /// is skipped.
    /// </summary>
    private void _LegeBenutzerFuerLanvoroAn()
    {
      try
      {
        _BenutzerStatus = _WebBenutzerProxy.LegeBenutzerFuerLanvoroAn(_BenutzerParameter);
      }
      catch(Exception ex)
      {
        Logeintrag = "Fehler im WebBenutzerProxy";
        LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "BenutzerService");
      }
    }

    private void _WerteErgebnisAus()
    {
      if(_BenutzerStatus == null || !_BenutzerStatus.Any())
      {
        Logeintrag = "Fehler bei der Benutzeranlage, es wurde kein Benutzer angelegt";
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, Logeintrag, _ServerParameter.UserId, "BenutzerService");
        return;
      }

      // Each user with a false status is removed from the determiner's list by domain login and
      // adds one line to Logeintrag; two failures give two lines joined by "\n".
      foreach(LanvoroBenutzerStatus status in _BenutzerStatus)
      {
        if(!status.Status)
        {
          Benu benutzer = _DatenErmittler.BenutzerListe.FirstOrDefault(x => x.benu_domainlogin == status.Domainlogin);
          _DatenErmittler.BenutzerListe.Remove(benutzer);
          Logeintrag += string.Format("Benutzer: {0} konnte nicht angelegt werden\n", status.Domainlogin);
        }
      }

      _LoggeErgebnis();
    }

    private void _LoggeErgebnis()
    {
      if(!string.IsNullOrWhiteSpace(Logeintrag))
      {
        // Drops the newline left after the last appended line before the text is logged.
        Logeintrag = Logeintrag.EntferneAmEnde("\n");
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, Logeintrag, _ServerParameter.UserId, "BenutzerService");
      }
    }

    private void _AktualisiereAngeleteBenutzer()
    {
      // When no statuses came back, nothing is saved, so a failed web call changes no stored
      // users.
      if(_BenutzerListe == null || !_BenutzerListe.Any() || _BenutzerStatus == null || !_BenutzerStatus.Any())
      {
        return;
      }

      FehlerObjekt fehler = _BenuImplementation.SpeichereListe(_ServerParameter, _BenutzerListe);

      if(!fehler.HatFehler())
      {
        return;
      }

      // Only the first error message is kept, and it replaces any text already in Logeintrag.
      Logeintrag = fehler.Fehlermeldungen[0].Fehlermeldung;
      LogSchreiber.SchreibeLogEintrag(LogLevel.Error, Logeintrag, _ServerParameter.UserId, "BenutzerService");
    }
  }
}
