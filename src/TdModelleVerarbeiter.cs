/*
 * Collects TdModell objects from a stream of name/value events. Verarbeite writes each known field
 * name into the model being built, and BeendeVerarbeitungFuer with "MODELL" appends that model to
 * Modelle and starts a new one. SetzeZurueck drops all models collected so far.
 */
using System.Collections.Generic;
using Implementationen;

namespace Implementationen
{
  public class TdModelleVerarbeiter : ITdModelleVerarbeiter
  {
    /// <summary>
    /// The model being filled. It only reaches Modelle when a "MODELL" end arrives.
    /// </summary>
    private TdModell _Modell;

    public TdModelleVerarbeiter() {
      Modelle = new List<TdModell>();
      _Modell = new TdModell();
    }

    public IList<TdModell> Modelle { get; set; }

    public void Verarbeite(string name, string value) {
      // Names must match exactly, including case. Unknown names are ignored, and a repeated name
      // overwrites the earlier value.
      switch (name)
      {
        case "MDGROESSE" : 
          _Modell.Groesse = value;
          break;
        case "MDFARBNUMMER":
          _Modell.FarbNummer = value;
          break;
        case "MDFARBBEZEICHNUNG":
          _Modell.FarbBezeichnung = value;
          break;
        case "MDHERSTEAN":
          _Modell.HerstEan = value;
          break;
        case "MDPREISEK":
          _Modell.PreisEk = value;
          break;
        case "MDPREISVK1" :
          _Modell.PreisVk1 = value;
          break;
        case "MDPREISVK2" :
          _Modell.PreisVk2 = value;
          break;
        case "MDPREISVKEMPF":
          _Modell.PreisVKempf = value;
          break;
      }
    }

    public void BeendeVerarbeitungFuer(string name) {
      // Ends of any other element are ignored, so fields keep being added to the same model.
      if (name != "MODELL") {
        return;
      }

      // The filled object is added and then replaced, never reused, so the entries in Modelle stay
      // separate objects.
      Modelle.Add(_Modell);
      _Modell = new TdModell();
    }

    public void SetzeZurueck() {
      // Assigns a new list instead of clearing the old one, so a list a caller got earlier keeps
      // its contents.
      Modelle = new List<TdModell>();
      _Modell = new TdModell();
    }
  }
}
