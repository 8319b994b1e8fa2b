using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Eine Transaktion auf einem eigenen Datenbankzugriff: bestätigt, wenn die Aktion ein
    /// FehlerObjekt ohne Fehler liefert, sonst und bei einer Ausnahme verworfen. Eine Ausnahme
    /// wird geloggt und als Fehler zurückgegeben.
    /// </summary>
    public class DbSession : IDbSession
    {
        public FehlerObjekt FuehreInTransaktionAus(Func<IDbZugriff, FehlerObjekt> aktion)
        {
            using (var dbZugriff = DatenzugriffFabrik.Erzeuge<IDbZugriff>())
            {
                dbZugriff.BeginneTransaktion();
                try
                {
                    var ergebnis = aktion(dbZugriff) ?? new FehlerObjekt();
                    if (ergebnis.HatFehler())
                        dbZugriff.VerwerfeTransaktion();
                    else
                        dbZugriff.BestaetigeTransaktion();
                    return ergebnis;
                }
                catch (Exception ausnahme)
                {
                    dbZugriff.VerwerfeTransaktion();
                    LogSchreiber.SchreibeException(ausnahme, null, nameof(DbSession));
                    return new FehlerObjekt(ausnahme.Message);
                }
            }
        }
    }
}
