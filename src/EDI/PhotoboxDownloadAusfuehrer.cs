/*
 * Downloads photobox images by FTP. It asks the Edem service for the FTP entries of format
 * PHOTBOXIMP and reads the transfer base path from option 5002. For each entry it creates a
 * subfolder named by the entry number padded to four digits and has the downloader fetch into it.
 * It then lists the .jpg files in that folder into Dateiliste. Exceptions are turned into a
 * FehlerObjekt carrying the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class PhotoboxDownloadAusfuehrer : IPhotoboxDownloadAusfuehrer
  {
    private const string _EdemFormat = "PHOTBOXIMP";
    private const string _Format = "0000";

    private readonly IEdemService _EdemService;
    private readonly IOptiService _OptiService;
    private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
    private readonly IPhotoboxDownloader _PhotoboxDownloader;
    private string _TransferPfad;

    /// <summary>
    /// Overwritten for each FTP entry, so after several entries it holds the files of the last
    /// entry's folder only.
    /// </summary>
    public IList<string> Dateiliste { get; private set; }

    public PhotoboxDownloadAusfuehrer()
      : this(new PhotoboxDownloader(),
             new EdemImplementation(),
             new OptiImplementation(),
             new VerzeichnisBasisOperationen())
    {
    }

    public PhotoboxDownloadAusfuehrer(IPhotoboxDownloader photoboxDownloader,
                                      IEdemService edemService,
                                      IOptiService optiservice,
                                      IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
    {
      _PhotoboxDownloader = photoboxDownloader;
      _EdemService = edemService;
      _OptiService = optiservice;
      _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
    }

    /// <summary>
    /// Returns an empty FehlerObjekt also when no FTP entries exist.
    /// </summary>
    public FehlerObjekt Download(ServerParameter parameter)
    {
      try
      {
        return _Download(parameter);
      }
      catch(Exception ex)
      {
        return new FehlerObjekt(ex.Message);
      }
    }

    private FehlerObjekt _Download(ServerParameter parameter)
    {
      var ftpDaten = _EdemService.ErmittleFtpDatenFuer(parameter, _EdemFormat);
      if(ftpDaten != null && ftpDaten.Any())
      {
        _DownloadFuer(parameter, ftpDaten);
      }

      return new FehlerObjekt();
    }

    private void _DownloadFuer(ServerParameter parameter, IEnumerable<Edem> edemListe)
    {
      _HoleTransferPfad(parameter);

      foreach(var edem in edemListe)
      {
        _DownloadDateienFuer(parameter, edem);
      }
    }

    private void _HoleTransferPfad(ServerParameter parameter)
    {
      _TransferPfad = _OptiService.HoleStringWert(parameter, 5002);
      // Appends a backslash to the path when it lacks one.
      if(!_TransferPfad.EndsWith("\\"))
      {
        _TransferPfad += "\\";
      }
    }

    private void _DownloadDateienFuer(ServerParameter parameter, Edem edem)
    {
      string downloadPfad = _ErstelleImportVerzeichnisFuer(edem);

      try
      {
        // Download errors are logged and not returned; the file list is still built from whatever
        // .jpg files the folder contains.
        _PhotoboxDownloader.Lade(parameter, edem, downloadPfad);
      }
      catch(Exception ex)
      {
        LogSchreiber.SchreibeException(ex, parameter.UserId, "PhotoboxDownloadAusfuehrer");
      }

      Dateiliste = _VerzeichnisBasisOperationen.ErstelleDateiNameListeAusDemTopVerzeichnisFuer(downloadPfad, "*.jpg");
    }


    private string _ErstelleImportVerzeichnisFuer(Edem edem)
    {
      // Pads the entry number to four digits, so 7 becomes "0007" and 123 becomes "0123".
      string verzeichnis = edem.edem_edem.ToString(_Format);
      string pfad = _VerzeichnisBasisOperationen.Combine(_TransferPfad, verzeichnis);

      if(!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(pfad))
      {
        _VerzeichnisBasisOperationen.ErstelleVerzeichnis(pfad);
      }

      return pfad;
    }
  }
}
