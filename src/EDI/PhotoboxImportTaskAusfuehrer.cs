/*
 * Runs the photobox import as a task. It logs start and end and keeps the resulting FehlerObjekt,
 * which ExportErfolgreich reads.
 */
using System;
using GlobaleDefinitionen;
using ElvoNex;

namespace Implementationen.EDI
{
  public class PhotoboxImportTaskAusfuehrer : ITaskAusfuehrer
  {
    private readonly IPhotoboxImportierer _PhotoboxImportierer;
    private FehlerObjekt _Fehler;

    public bool ExportErfolgreich
    {
      get
      {
        // False before the first run, since _Fehler is still null; afterwards true only when the
        // last run reported no error.
        return _Fehler != null && !_Fehler.HatFehler();
      }
    }

    public PhotoboxImportTaskAusfuehrer()
      : this(new PhotoboxImportierer())
    {
    }
    
    public PhotoboxImportTaskAusfuehrer(IPhotoboxImportierer photoboxImportierer)
    {
      _PhotoboxImportierer = photoboxImportierer;
    }

    public void FuehreAus(Task task, ServerParameter parameter)
    {
      _Fehler = new FehlerObjekt();

      try
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Info, "Der PhotoboxImport-Task wurde gestartet.", parameter.UserId, "PhotoboxImportTaskAusfuehrer");
        _Fehler = _PhotoboxImportierer.Importiere(parameter);
      }
      catch(Exception ex)
      {
        // An exception becomes an error carrying only its message, so ExportErfolgreich turns
        // false and the text is logged below.
        _Fehler = new FehlerObjekt(ex.Message);
      }

      _SchreibeLogeintrag(parameter);
    }

    private void _SchreibeLogeintrag(ServerParameter parameter)
    {
      if(_Fehler.HatFehler())
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, _Fehler.ToString(), parameter.UserId, "PhotoboxImportTaskAusfuehrer");
      }

      LogSchreiber.SchreibeLogEintrag(LogLevel.Info, "Der PhotoboxImport-Task wurde beendet.", parameter.UserId, "PhotoboxImportTaskAusfuehrer");
    }
  }
}
