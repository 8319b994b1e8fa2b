using System;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Datumsgrenzen. Ein Datum bis MinDateTime gilt als "kein Datum".
    /// </summary>
    public static class DatumsHelper
    {
        public static readonly DateTime MinDateTime = new DateTime(1900, 1, 1);
    }
}
