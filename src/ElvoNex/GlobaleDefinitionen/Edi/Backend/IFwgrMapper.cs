using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Edi.Backend
{
    /// <summary>
    /// Der Mapper der Zuordnung FEDAS-Code zu Warengruppe (fwgr).
    /// </summary>
    public interface IFwgrMapper : IDatenMapper<Fwgr>
    {
    }
}
