using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Sucht den Artikel zu einer EAN; nach einem Treffer halten KeyAgru, KeyAaus und PosRef
    /// Artikel, Ausführung und Größenposition.
    /// </summary>
    public interface IEanSuche
    {
        int KeyAgru { get; }
        byte KeyAaus { get; }
        byte PosRef { get; }

        /// <returns>true, wenn es zur EAN einen Artikel gibt</returns>
        bool SetzeArtikel(ServerParameter parameter, string ean);
    }
}
