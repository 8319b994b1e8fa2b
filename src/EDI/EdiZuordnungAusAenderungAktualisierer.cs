/*
 * Applies a list of article changes to the EDI assignment tables. For each change, one factory
 * supplies a converter that builds an EdiZuordnung. A second factory, keyed by that assignment's
 * article property, supplies the updater that stores it. Initialisiere must be called before
 * Aktualisiere for the database access to reach the updaters. Any step that finds nothing to do
 * skips that change without failing.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen;
using Implementationen;

namespace Implementationen.EDI
{
  public class EdiZuordnungAusAenderungAktualisierer : IEdiZuordnungAusAenderungAktualisierer
  {
    protected IDbZugriff _DbZugriff;
    private readonly IFabrik _EdiZuordnungsWandlerFabrik;
    private readonly IFabrik _EdiZuordnungsAktualisiererFabrik;

    public EdiZuordnungAusAenderungAktualisierer() : this(
      new EdiZuordnungsWandlerFabrik(),
      new EdiZuordnungsAktualisiererFabrik()
    ) {}

    public EdiZuordnungAusAenderungAktualisierer(
      IFabrik ediZuordnungsWandlerFabrik,
      IFabrik ediZuordnungsAktualisiererFabrik
    )
    {
      _EdiZuordnungsWandlerFabrik = ediZuordnungsWandlerFabrik;
      _EdiZuordnungsAktualisiererFabrik = ediZuordnungsAktualisiererFabrik;
    }

    public void Initialisiere(IDbZugriff dbZugriff)
    {
      _DbZugriff = dbZugriff;
    }

    public void Aktualisiere(
      ServerParameter parameter,
      Artikeldaten artikel,
      IList<Aenderung> aenderungen
    )
    {
      // Articles whose EDI flag is false, and null or empty change lists, cause no work at all.
      // The flag is read first, so artikel and its Grunddaten must be set.
      if (_KeineAktualisierungNotwendig(artikel, aenderungen)) {
        return;
      }
      foreach (Aenderung aenderung in aenderungen) {
        _Aktualisiere(parameter, artikel, aenderung);
      }
    }

    private void _Aktualisiere(ServerParameter parameter, Artikeldaten artikel, Aenderung aenderung)
    {
      var ediZuordnungsWandler = _EdiZuordnungsWandlerFabrik
        .Erzeuge<IEdiZuordnungsWandler>(aenderung);
      // A change whose field has no converter in EdiZuordnungsWandlerFabrik is ignored.
      if (ediZuordnungsWandler == null) {
        return;
      }
      EdiZuordnung zuordnung = ediZuordnungsWandler.Wandle(artikel, aenderung);
      // Assignments missing key, name or original name are not stored; these values fill the key,
      // name and filter columns of the stored row.
      if (_ZuordnungIstUnvollstaendig(zuordnung)) {
        return;
      }
      var ediZuordnungsAktualisierer = _EdiZuordnungsAktualisiererFabrik
        .Erzeuge<IEdiZuordnungsAktualisierer>(zuordnung.Artikeleigenschaft);
      if (ediZuordnungsAktualisierer == null) {
        return;
      }
      // When Initialisiere was never called, the updater keeps the services from its constructor
      // uninitialised.
      if (_DbZugriff != null) {
        ediZuordnungsAktualisierer.Initialisiere(_DbZugriff);
      }
      ediZuordnungsAktualisierer.Aktualisiere(parameter, artikel, zuordnung);
    }

    private bool _ZuordnungIstUnvollstaendig(EdiZuordnung zuordnung)
    {
      if (zuordnung.Schluessel == null) {
        return true;
      }
      // A key whose ToString is empty counts as missing, the same as a null key.
      return string.IsNullOrEmpty(zuordnung.Schluessel.ToString()) ||
             string.IsNullOrEmpty(zuordnung.Bezeichnung) ||
             string.IsNullOrEmpty(zuordnung.OriginalBezeichnung);
    }

    private bool _KeineAktualisierungNotwendig(Artikeldaten artikel, IList<Aenderung> aenderungen)
    {
      return artikel.Grunddaten.agru_edi_artikel == false || aenderungen == null || aenderungen.Count == 0;
    }
  }
}
