using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Führt Arbeit in einer Transaktion aus.
    /// </summary>
    public interface IDbSession
    {
        FehlerObjekt FuehreInTransaktionAus(Func<IDbZugriff, FehlerObjekt> aktion);
    }
}
