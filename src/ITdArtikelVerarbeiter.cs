/*
 * ITdVerarbeiter variant that also exposes a settable TdArtikel as Artikel.
 */
namespace Implementationen
{
    public interface ITdArtikelVerarbeiter : ITdVerarbeiter
    {
        TdArtikel Artikel { get; set; }
    }
}
