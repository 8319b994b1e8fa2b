/*
 * Contracts for an order list read through ILanvoroAufrufer: ErmittleBestellungen returns a
 * concrete LanvoroOrderListe, whose data holds concrete LanvoroOrder items rather than the
 * ILanvoroOrder interface. The lower-case, underscore property names are kept exactly as declared.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.Common;
using System.ServiceModel;
using ElvoNex.GlobaleDefinitionen.WebService;
using System;
using ElvoNex.Tools;

namespace Implementationen.EDI
{
  public interface ILanvoroOrderListe
  {
    List<LanvoroOrder> data { get; set;}
  }

  public interface ILanvoroOrder
  {
    /// <summary>
    /// Status flags are typed as byte, not bool.
    /// </summary>
    byte is_canceled { get; set;}
    byte is_shipped { get; set;}
    byte is_return { get; set;}
    byte is_exported { get; set;}
    String sku { get; set;}
    String title { get; set;}
    int order_id { get; set;}
    String ext_order_id { get; set;}
    String order_date { get; set;}
    String order_type { get; set;}
    int sales_channel_id { get; set;}
    String sales_channel { get; set;}
  }

  public interface ILanvoroAufrufer
  {
    LanvoroOrderListe ErmittleBestellungen(ServerParameter serverParameter);
    /// <summary>
    /// Token is a settable string beside ErmittleBestellungen, which takes only a ServerParameter.
    /// </summary>
    String Token { get; set;}
  }
}
