using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Warengruppe und legt sie mit ihrer Hierarchie an, wenn es sie nicht gibt.
    /// </summary>
    public interface IStandardWarengruppeErmittler
    {
        Wgru Ermittle(ServerParameter serverParameter, string warengruppe, string warengruppeBez);
    }
}
