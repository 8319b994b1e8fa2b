/*
 * Runs one photobox import: download first, then, if files arrived, read the picture path from
 * option 5000 and pass the file list to the image processor. The result is the FehlerObjekt of the
 * first stage that fails. An exception is logged and returned with its full text.
 */
using System;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using ElvoNex;

namespace Implementationen.EDI
{
  public class PhotoboxImportierer : IPhotoboxImportierer
  {
    private readonly IPhotoboxDownloadAusfuehrer _PhotoboxDownloadAusfuehrer;
    private readonly IPhotoboxBildBearbeiter _PhotoboxBildBearbeiter;
    private readonly IOptiService _OptiService;
    private ServerParameter _Parameter;
    private string _BildPfad;

    public PhotoboxImportierer()
      : this(new PhotoboxBildBearbeiter(), 
             new PhotoboxDownloadAusfuehrer(), 
             new OptiImplementation())
    {
    }

    public PhotoboxImportierer(IPhotoboxBildBearbeiter photoboxBildBearbeiter, 
                               IPhotoboxDownloadAusfuehrer photoboxDownloadAusfuehrer, 
                               IOptiService optiService)
    {
      _PhotoboxBildBearbeiter = photoboxBildBearbeiter;
      _PhotoboxDownloadAusfuehrer = photoboxDownloadAusfuehrer;
      _OptiService = optiService;
    }

    public FehlerObjekt Importiere(ServerParameter parameter)
    {
      try
      {
        _Parameter = parameter;
        var fehler = _PhotoboxDownloadAusfuehrer.Download(_Parameter);

        // A download error stops the import before any image is processed.
        if(fehler.HatFehler())
        {
          return fehler;
        }

        // No downloaded files means success without calling the image processor.
        if(_PhotoboxDownloadAusfuehrer.Dateiliste.HatElemente())
        {
          return _Bearbeite();
        }

        return new FehlerObjekt();
      }
      catch(Exception ex)
      {
        LogSchreiber.SchreibeException(ex, parameter.UserId, "IPOS");
        return new FehlerObjekt(ex.ToString());
      }
    }

    private FehlerObjekt _Bearbeite()
    {
      _ErmittleBildpfad();
      return _PhotoboxBildBearbeiter.Bearbeite(_Parameter, _PhotoboxDownloadAusfuehrer.Dateiliste, _BildPfad);
    }

    private void _ErmittleBildpfad()
    {
      // A trailing backslash is added when missing; the processor joins paths with Path.Combine,
      // which handles either form.
      _BildPfad = _OptiService.HoleStringWert(_Parameter, 5000);
      if(!_BildPfad.EndsWith("\\"))
      {
        _BildPfad += "\\";
      }
    }
  }
}
