/*
 * Converts the purchase gross, purchase net and target sales price of an order position into the
 * home currency, then recomputes the home-currency net from the order terms. Aktualisiere runs a
 * fixed sequence: store inputs, look up the season rate option and home currency, load exchange
 * rates, then convert. The rate list reaches the converter by reference, so each refetched list
 * must be set again before converting. The option, once found, and the home currency stay cached
 * in the instance; all other fields are overwritten on every call.
 */
namespace Implementationen.EDI.Edifact
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;

  using GlobaleDefinitionen;

  public class OrdpPreiseAktualisierer : IOrdpPreiseAktualisierer
  {
    /// <summary>
    /// Used as the first argument for article price lookups and as the season key when season rates
    /// are off.
    /// </summary>
    private const int _KeyFili0 = 0;

    private const int _Rundung = 2;

    /// <summary>
    /// With this discount model, the converted article gross is returned as the net without any
    /// deduction.
    /// </summary>
    private const byte _RabattModellErweitert = 2;

    private readonly IOptiService _OptiImplementation;

    private readonly Implementationen.EDI.ISaisonkursErmittler _SaisonkursErmittler;

    private readonly IErmittlerHauswaehrung _HausWaehrungsErmittler;

    private readonly IWaehrungsumrechner _Waehrungsumrechner;

    private ServerParameter _Parameter;

    private Ordp _Ordp;

    private Opti _OptionFuerSaisonkurs;

    private bool _SaisonKurseAnwenden;

    private string _HausWaehrung;

    private int _KeySaison;

    private IList<Kurs> _Kurse;

    private Bestellkonditionen _Bestellkondition;

    private byte _Rabattmodell;

    public OrdpPreiseAktualisierer()
      : this(
        new OptiImplementation(), 
        new Implementationen.EDI.SaisonkursErmittler(), 
        new ErmittlerHauswaehrung(), 
        new Waehrungsumrechner()
        )
    {
    }

    public OrdpPreiseAktualisierer(
      IOptiService optiImplementation, 
      Implementationen.EDI.ISaisonkursErmittler saisonkursErmittler, 
      IErmittlerHauswaehrung hausWaehrungsErmittler, 
      IWaehrungsumrechner waehrungsumrechner)
    {
      this._OptiImplementation = optiImplementation;
      this._SaisonkursErmittler = saisonkursErmittler;
      this._HausWaehrungsErmittler = hausWaehrungsErmittler;
      this._Waehrungsumrechner = waehrungsumrechner;
    }

    public void Aktualisiere(
      ServerParameter parameter, 
      Ordp ordp, 
      int keySaison, 
      Bestellkonditionen kondition, 
      byte rabattmodell)
    {
      this._Initialisiere(parameter, ordp, keySaison, kondition, rabattmodell);
      this._ErmittleOptionFuerSaisonkurs();
      this._ErmittleHausWaehrung();
      this._ErmittleSaisonkurseZuOrdp();
      this._AktualisierePreise();
    }

    private void _Initialisiere(
      ServerParameter parameter, 
      Ordp ordp, 
      int keySaison, 
      Bestellkonditionen kondition, 
      byte rabattmodell)
    {
      this._Parameter = parameter;
      this._Ordp = ordp;
      this._KeySaison = keySaison;
      this._Bestellkondition = kondition;
      this._Rabattmodell = rabattmodell;
      // The converter gets a fresh empty list here; loaded rates only reach it through
      // _SetzeKurseInWaehrungsumrechner.
      this._Kurse = new List<Kurs>();
      this._Waehrungsumrechner.SetzeKursListe(this._Kurse);
    }

    private void _ErmittleOptionFuerSaisonkurs()
    {
      // A missing option is queried again on every call; a found one is reused together with its
      // flag.
      if (this._OptionFuerSaisonkurs == null)
      {
        this._HoleOption();
      }
    }

    private void _HoleOption()
    {
      var optionen = this._OptiImplementation.HoleAlleFuerFilter(
        this._Parameter, 
        this._FilterFuerOpti());
      this._OptionFuerSaisonkurs = optionen.FirstOrDefault();
      // Season rates apply only when the option exists and its value is exactly "1".
      this._SaisonKurseAnwenden = this._OptionFuerSaisonkurs != null
                                  && this._OptionFuerSaisonkurs.opti_wert == "1";
    }

    private ObservableCollection<Filterkriterium> _FilterFuerOpti()
    {
      return new ObservableCollection<Filterkriterium>
               {
                 new Filterkriterium { Filtertyp = Filtertyp.ISTGleich, Operator = Operator.Gleich, Tabellenfeld = "opti_nummer", Wert = (short)609 }
               };
    }

    private void _ErmittleHausWaehrung()
    {
      // Kept after the first non-empty result, even if later calls pass other parameters.
      if (string.IsNullOrEmpty(this._HausWaehrung))
      {
        this._HausWaehrung = this._HausWaehrungsErmittler.ErmittleHauswaehrungFuer(this._Parameter);
      }
    }

    private void _ErmittleSaisonkurseZuOrdp()
    {
      // The new list replaces _Kurse, but the converter keeps the old list until it is set again.
      this._Kurse = this._SaisonkursErmittler.HoleKurseFuer(
        this._Parameter, 
        new List<string> { this._HausWaehrung, this._Ordp.ordp_ek_waer, this._Ordp.ordp_vk_waer }, 
        this._SaisonKurseAnwenden ? this._KeySaison : _KeyFili0);
    }

    private void _AktualisierePreise()
    {
      this._SetzeKurseInWaehrungsumrechner();
      this._AktualisiereOrdp();
    }

    private void _SetzeKurseInWaehrungsumrechner()
    {
      this._Waehrungsumrechner.SetzeKursListe(this._Kurse);
    }

    private void _AktualisiereOrdp()
    {
      // Net must be filled before conversion, and the converted net is the input for the
      // recomputation.
      this._StelleSicherDassEkNettoNicht0Ist();
      this._RechnePreiseInHauswaehrungUm();
      this._BerechneEkNettoInHauswaehrungNeu();
    }

    private void _StelleSicherDassEkNettoNicht0Ist()
    {
      if (this._Ordp.ordp_ek_netto != 0 && this._Ordp.ordp_ek_netto != null)
      {
        return;
      }

      // Without a usable net, a non-zero gross is copied as net; otherwise the article price from
      // the terms fills both, and nothing changes without terms or a price.
      if (this._Ordp.ordp_ek_brutto == 0 || this._Ordp.ordp_ek_brutto == null)
      {
        this._ErmittelEkNettoAusKonditionen();
      }
      else
      {
        this._Ordp.ordp_ek_netto = this._Ordp.ordp_ek_brutto;
      }
    }

    private void _ErmittelEkNettoAusKonditionen()
    {
      if (this._Bestellkondition == null)
      {
        return;
      }

      var preis =
        this._Bestellkondition.Artikelpreise.ErmittleArtikelpreisFuer(_KeyFili0, this._Ordp.PosRef ?? (byte)0);
      if (preis == null)
      {
        return;
      }

      this._Ordp.ordp_ek_netto = preis.Ek.arek_brutto;
      this._Ordp.ordp_ek_brutto = preis.Ek.arek_brutto;
      // The purchase currency may change here, so rates are refetched and set again before
      // converting.
      this._Ordp.ordp_ek_waer = preis.Ek.arek_ek_waer;
      this._ErmittleSaisonkurseZuOrdp();
      this._SetzeKurseInWaehrungsumrechner();
    }

    private void _RechnePreiseInHauswaehrungUm()
    {
      this._Ordp.EkBruttoInHauswaehrung = this._Berechne(
        this._Ordp.ordp_ek_brutto ?? 0, 
        this._Ordp.ordp_ek_waer, 
        this._HausWaehrung);
      this._Ordp.EkNettoInHauswaehrung = this._Berechne(
        this._Ordp.ordp_ek_netto ?? 0, 
        this._Ordp.ordp_ek_waer, 
        this._HausWaehrung);
      this._Ordp.VkSollInHauswaehrung = this._Berechne(
        this._Ordp.ordp_vk_soll ?? 0, 
        this._Ordp.ordp_vk_waer, 
        this._HausWaehrung);
    }

    private decimal _Berechne(decimal betrag, string waehrungsVon, string waehrungsIn)
    {
      var umgerechnetesErgebnis = this._Waehrungsumrechner.Waehrungsumrechnen(
        betrag, 
        waehrungsVon, 
        waehrungsIn);
      // Math.Round on decimal rounds midpoints to even, so 2.345 becomes 2.34 and 2.355 becomes
      // 2.36.
      return Math.Round(umgerechnetesErgebnis, _Rundung);
    }

    private void _BerechneEkNettoInHauswaehrungNeu()
    {
      if (!this._MussEkNettoNeuBerechnetWerden())
      {
        return;
      }

      // A null PosRef is looked up as 0.
      var neuePreisePosition = this._Bestellkondition.Artikelpreise.ErmittleArtikelpreisFuer(
        _KeyFili0, 
        this._Ordp.PosRef ?? (byte)0);
      if (neuePreisePosition == null)
      {
        return;
      }

      // Only the home and article currencies are fetched; the sales price is already converted by
      // now.
      if (neuePreisePosition.Ek.arek_ek_waer != this._Ordp.ordp_ek_waer)
      {
        this._Kurse = this._SaisonkursErmittler.HoleKurseFuer(
          this._Parameter, 
          new List<string> { this._HausWaehrung, neuePreisePosition.Ek.arek_ek_waer }, 
          this._SaisonKurseAnwenden ? this._KeySaison : _KeyFili0);
        this._SetzeKurseInWaehrungsumrechner();
      }

      // The net price from the conversion is overwritten here whenever terms with an article price were given.
      this._Ordp.EkNettoInHauswaehrung = this._BerechneEkNettoInHauswaehrungFuer(neuePreisePosition);
    }

    private bool _MussEkNettoNeuBerechnetWerden()
    {
      return this._Bestellkondition != null;
    }

    private decimal _BerechneEkNettoInHauswaehrungFuer(PreisPosition preise)
    {
      var ekBrutto = this._Berechne(preise.Ek.arek_brutto ?? 0, preise.Ek.arek_ek_waer, this._HausWaehrung);
      if (this._Rabattmodell == _RabattModellErweitert)
      {
        return ekBrutto;
      }

      // The gross cancels out, so the result is the converted net minus the rounded discount
      // amount: gross 100, net 80 and discount amount 10 give 100 - (20 + 10) = 70.
      var differenzEkZuWK = ekBrutto - this._Ordp.EkNettoInHauswaehrung;
      var preisRabatt = Math.Round(this._Ordp.LieferantenRabatt.GesamtRabatt / 100 * ekBrutto, _Rundung);
      var ekNetto = ekBrutto - (differenzEkZuWK + preisRabatt);
      // A zero or negative result falls back to the net already converted from the position.
      if (ekNetto <= 0)
      {
        ekNetto = this._Ordp.EkNettoInHauswaehrung;
      }

      return ekNetto;
    }
  }
}
