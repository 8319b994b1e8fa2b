using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Rechnet Beträge mit einer gesetzten Kursliste von einer Währung in eine andere um.
    /// </summary>
    public interface IWaehrungsumrechner
    {
        void SetzeKursListe(IList<Kurs> kurse);

        decimal Waehrungsumrechnen(decimal betrag, string waehrungVon, string waehrungNach);
    }
}
