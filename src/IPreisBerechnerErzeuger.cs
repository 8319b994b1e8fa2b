using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt den Preisberechner für Preispositionen eines Status.
    /// </summary>
    public interface IPreisBerechnerErzeuger
    {
        IKalkulationsBerechner KalkulationsBerechner { get; set; }
        string Hauswaehrung { get; set; }

        IPreisPositionsBerechner Erzeuge(ElementStatus status);
    }
}
