/*
 * Writes the sales report file through injected writers in a fixed order: create the file, root
 * element, header, body, then end the document and close it. Each step returns a FehlerObjekt that
 * is stored in the inherited _Fehler. The first step that reports an error is logged, the later
 * steps are skipped, and that error object is returned. Invalid arguments throw before any file is
 * created.
 */
using System;
using ElvoNex;
using GlobaleDefinitionen;
using Implementationen;

namespace Implementationen
{
  /// <summary>
  /// Erstellt eine Xml-Datei zur Weitergabe der Sales-Reportdaten.
  /// </summary>
  public class TdXmlDateiErsteller : TdXmlSchreiberBasis, ITdXmlDateiErsteller
  {
    /// <summary>
    /// The other writers receive this file writer and write into the document it opened, so it must
    /// be created first.
    /// </summary>
    private readonly IXmlDateiSchreiber _XmlDateiSchreiber;
    private readonly ITdXmlRootElementSchreiber _RootElementSchreiber;
    private readonly ITdXmlKopfSchreiber _KopfSchreiber;
    private readonly ITdXmlBodySchreiber _BodySchreiber;
    private ServerParameter _ServerParameter;

    public TdXmlDateiErsteller() :  this(new XmlDateiSchreiber(), new TdXmlRootElementSchreiber(),
                                         new TdXmlKopfSchreiber(), new TdXmlBodySchreiber())
    { }

    public TdXmlDateiErsteller(IXmlDateiSchreiber xmlDateiSchreiber, ITdXmlRootElementSchreiber rootElementSchreiber, 
                               ITdXmlKopfSchreiber kopfSchreiber, ITdXmlBodySchreiber bodySchreiber)
    {
      _XmlDateiSchreiber = xmlDateiSchreiber;
      _RootElementSchreiber = rootElementSchreiber;
      _KopfSchreiber = kopfSchreiber;
      _BodySchreiber = bodySchreiber;
    }

    /// <summary>
    /// Erstelle Xml-Datei
    /// </summary>
    /// <param name="serverParameter">elementarer Server-Parameter</param>
    /// <param name="dateiname">der Dateiname</param>
    /// <param name="daten">die Salesreportdaten</param>
    /// <returns>ein FehlerObjekt mit IsOk = true, falls es keine Fehler gibt</returns>
    public FehlerObjekt ErstelleDatei(ServerParameter serverParameter, String dateiname, TdSalesReportAuswertungsdaten daten)
    {
      // Throws for invalid arguments and, on success, stores the server parameter and starts with
      // an empty error object.
      _PruefParameter(serverParameter, dateiname, daten);
      _Fehler = _XmlDateiSchreiber.ErstelleDatei(_ServerParameter, dateiname);

      if (_Fehler.HatFehler())
      {
        _SchreibeFehler();
        return _Fehler;
      }

      // Root, header and body must be written in this order after the file exists, because each
      // writes into the same open document.
      _Fehler = _RootElementSchreiber.SchreibeRootElement(_XmlDateiSchreiber);

      if (_Fehler.HatFehler())
      {
        _SchreibeFehler();
        return _Fehler;
      }

      _Fehler = _KopfSchreiber.SchreibeKopf(_XmlDateiSchreiber, daten);

      if (_Fehler.HatFehler())
      {
        _SchreibeFehler();
        return _Fehler;
      }

      _Fehler = _BodySchreiber.SchreibeBody(_XmlDateiSchreiber, daten);

      if (_Fehler.HatFehler())
      {
        _SchreibeFehler();
        return _Fehler;
      }

      // Ends and closes the document only after every earlier step has succeeded.
      _Fehler = _XmlDateiSchreiber.EndDocumentAndClose();

      if (_Fehler.HatFehler())
      {
        _SchreibeFehler();
      }

      return _Fehler;
    }

    private void _SchreibeFehler() {
      // Logs the error object's text under the tag "IPOS" for the user of the current call.
      LogSchreiber.SchreibeLogEintrag(LogLevel.Error, _Fehler.ToString(), _ServerParameter.UserId, "IPOS");
    }

    private void _PruefParameter(ServerParameter serverParameter, String dateiname, TdSalesReportAuswertungsdaten daten) 
    {
      if(serverParameter == null)
      {
        throw new ArgumentNullException("serverParameter");
      }

      if (String.IsNullOrWhiteSpace(dateiname))
      {
        throw new ArgumentNullException("dateiname");
      }

      if (daten == null)
      {
        throw new ArgumentNullException("daten");
      }

      _ServerParameter = serverParameter;
      // Creates a new error object on every call, so errors from an earlier file are never carried
      // over.
      _Fehler = new FehlerObjekt();
    }
  }
}
