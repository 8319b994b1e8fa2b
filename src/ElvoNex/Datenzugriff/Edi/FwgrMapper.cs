using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Liest und speichert die Zuordnung FEDAS-Code zu Warengruppe (fwgr).
    /// </summary>
    public class FwgrMapper : DatenMapper<Fwgr>, IFwgrMapper
    {
    }
}
