/*
 * Data shapes for the portal's order response, filled by deserialising its JSON: single orders
 * with byte status flags, and a wrapper whose data property holds the list. The flags are compared
 * with 0 and 1 when orders are counted by status.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public class LanvoroOrder : ILanvoroOrder
    {
        /// <summary>
        /// ist storniert
        /// </summary>
        public byte is_canceled { get; set; }

        public byte is_shipped { get; set; }

        public byte is_return { get; set; }

        public byte is_exported { get; set; }

        public string sku { get; set; }

        public string title { get; set; }

        public int order_id { get; set; }

        public string ext_order_id { get; set; }

        public string order_date { get; set; }

        public string order_type { get; set; }

        public int sales_channel_id { get; set; }

        public string sales_channel { get; set; }
    }

    public class LanvoroOrderListe : ILanvoroOrderListe
    {
        /// <summary>
        /// May be null when the response carries no list; the status count treats that like an
        /// empty list.
        /// </summary>
        public List<LanvoroOrder> data { get; set; }            
    }
}
