/*
 * Shared helpers for the TD XML writers: they merge writer errors into _Fehler and write prices as
 * hundredths without decimals.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class TdXmlSchreiberBasis
    {
        protected FehlerObjekt _Fehler;

        protected void _ErgaenzeFehler(FehlerObjekt fehler)
        {
            if (fehler.HatFehler())
            {
                _Fehler.AddRange(fehler);
            }
        }

        protected string _FormatierePreis(decimal preis)
        {
            return (preis * 100).ToString("0");
        }
    }
}
