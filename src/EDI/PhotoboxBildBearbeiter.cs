/*
 * Imports photobox JPG files as pictures for identification numbers. The number is parsed from
 * each file name, and the image is scaled to at most 640x480 and a byte limit. The result is saved
 * into the picture path as number plus "01.JPG" and the original is deleted. Images that fail to
 * scale are moved into a PhotoboxImportFehler subfolder and dropped, and the remaining numbers are
 * passed to the Aaus service. The number-to-file map is rebuilt on every Bearbeite call and is
 * filled, pruned and read by the steps in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ElvoNex;
using ElvoNex.Tools;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI
{
  public class PhotoboxBildBearbeiter : IPhotoboxBildBearbeiter
  {
    /// <summary>
    /// Size limits handed to the scaler; the file limit is 51200 bytes, that is 50 × 1024.
    /// </summary>
    private const int _MaxBildHoehe = 480;
    private const int _MaxBildBreite = 640;
    private const int _MaxBildDateiGroesse = 51200;

    private readonly IDateiBasisOperationen _DateiBasisOperationen;
    private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
    private readonly IAausService _AausService;
    private readonly IBildSkalierer _BildSkalierer;
    private Dictionary<int, FileInfo> _IdentNummernMitBild;
    private string _BildPfadFuerFehlerhafteBilder;

    public PhotoboxBildBearbeiter()
      : this(new DateiBasisOperationen(),
             new VerzeichnisBasisOperationen(),
             new AausImplementation(),
             new BildSkalierer())
    {
    }

    public PhotoboxBildBearbeiter(IDateiBasisOperationen dateiBasisOperationen,
                                  IVerzeichnisBasisOperationen verzeichnisBasisOperationen,
                                  IAausService aausService,
                                  IBildSkalierer bildSkalierer)
    {
      _DateiBasisOperationen = dateiBasisOperationen;
      _AausService = aausService;
      _BildSkalierer = bildSkalierer;
      _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
    }

    /// <summary>
    /// Returns an empty FehlerObjekt on success; problems with single files are only logged and
    /// don't appear in the result.
    /// </summary>
    public FehlerObjekt Bearbeite(ServerParameter parameter, IList<string> dateien, string bildPfad)
    {
      try
      {
        _Initialisiere(bildPfad);
        _ErmittleBildDaten(parameter, dateien);
        _SkaliereUndVerschiebeBilder(parameter, bildPfad);
        _AktualisiereAaus(parameter);

        return new FehlerObjekt();
      }
      catch(Exception ex)
      {
        LogSchreiber.SchreibeException(ex, parameter == null ? string.Empty : parameter.UserId, "IPOS");
        return new FehlerObjekt(ex.Message);
      }
    }

    private void _Initialisiere(string bildPfad)
    {
      // A fresh map per call, so numbers from an earlier run are not passed to the Aaus service
      // again.
      _IdentNummernMitBild = new Dictionary<int, FileInfo>();
      _BildPfadFuerFehlerhafteBilder = Path.Combine(bildPfad, "PhotoboxImportFehler");

      if(!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(_BildPfadFuerFehlerhafteBilder))
      {
        _VerzeichnisBasisOperationen.ErstelleVerzeichnis(_BildPfadFuerFehlerhafteBilder);
      }
    }

    private void _ErmittleBildDaten(ServerParameter parameter, IEnumerable<string> dateien)
    {
      foreach(var datei in dateien)
      {
        _VerarbeiteDatei(parameter, datei);
      }
    }

    private void _VerarbeiteDatei(ServerParameter parameter, string datei)
    {
      try
      {
        FileInfo fileInfo = _DateiBasisOperationen.HoleFileInfo(datei);
        // A name that starts with a non-digit loses its first character: "P12345.jpg" becomes
        // "12345.jpg", then "12345.JPG" after ToUpper, then 12345 after stripping ".JPG".
        string fileName = char.IsNumber(fileInfo.Name[0]) ?
          fileInfo.Name :
          fileInfo.Name.Substring(1);
        // A non-numeric rest or a number already in the map makes Convert or Add throw. The file
        // is then logged and left untouched.
        int nummer = Convert.ToInt32(fileName.ToUpper().EntferneAmEnde(".JPG"));
        _IdentNummernMitBild.Add(nummer, fileInfo);
      }
      catch(Exception ex)
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, "Fehler beim Übernehmen der Datei " + datei, parameter == null ? string.Empty : parameter.UserId, "PhotoboxImport", ex);
      }
    }

    private void _SkaliereUndVerschiebeBilder(ServerParameter serverParameter, string bildPfad)
    {
      var fehlerListeIdentnummern = new List<int>();

      foreach(var bild in _IdentNummernMitBild)
      {
        _SkaliereBild(serverParameter, bildPfad, bild, fehlerListeIdentnummern);
      }

      _FehlerhafteBilderVerschieben(serverParameter, fehlerListeIdentnummern);
    }

    private void _SkaliereBild(ServerParameter serverParameter, string bildPfad, KeyValuePair<int, FileInfo> bild, List<int> fehlerListeIdentnummern)
    {
      try
      {
        Image image = _BildSkalierer.VerkleinereBild(bild.Value.FullName, _MaxBildBreite, _MaxBildHoehe, _MaxBildDateiGroesse);
        // For key 12345 the target is "1234501.JPG" inside bildPfad.
        string zielpfad = Path.Combine(bildPfad, bild.Key + "01.JPG");
        _BildSkalierer.SpeichereBild(image, zielpfad);
        // The source is deleted only after the scaled copy was saved, so a failure earlier keeps
        // the original for the move to the error folder.
        _DateiBasisOperationen.DateiLoeschen(bild.Value.FullName);
      }
      catch(Exception ex)
      {
        // Failed numbers are only collected here, because removing them from the map during the
        // enumeration would throw.
        fehlerListeIdentnummern.Add(bild.Key);
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, "Photobox: Bild konnte nicht Skaliert werden. Bild: " + bild.Value.FullName, serverParameter.UserId, "PhotoboxImport", ex);
      }
    }

    private void _AktualisiereAaus(ServerParameter parameter)
    {
      // If no file was parsed or every image failed, the Aaus service is not called.
      if(!_IdentNummernMitBild.Any())
      {
        return;
      }

      var identNummern = _IdentNummernMitBild.Select(i => i.Key).ToList();
      _AausService.AktualilsiereBilderFuer(parameter, identNummern);
    }

    private void _FehlerhafteBilderVerschieben(ServerParameter serverParameter, List<int> fehlerListeIdentnummern)
    {
      if(!fehlerListeIdentnummern.HatElemente())
      {
        return;
      }

      foreach(var identnr in fehlerListeIdentnummern)
      {
        _VerschiebeFehlerhaftesBildInFehlerOrdner(serverParameter, identnr);
        // The number is removed even when the move failed, so a failed image is never passed to
        // the Aaus update.
        _IdentNummernMitBild.Remove(identnr);
      }
    }

    private void _VerschiebeFehlerhaftesBildInFehlerOrdner(ServerParameter serverParameter, int identnr)
    {
      try
      {
        // Keeps the original file name in the error folder. It reads the map entry, so it has to
        // run before the Remove in the loop.
        _DateiBasisOperationen.DateiVerschieben(_IdentNummernMitBild[identnr].FullName, Path.Combine(_BildPfadFuerFehlerhafteBilder, _IdentNummernMitBild[identnr].Name));
      }
      catch(Exception ex)
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, "Photobox: Fehlerhaftes Bild konnte nicht verschoben werden. Bild: " + _IdentNummernMitBild[identnr].FullName, serverParameter.UserId, "PhotoboxImport", ex);
      }
    }
  }
}
