namespace Implementationen
{
    /// <summary>
    /// Field handler that fills one TdKopf.
    /// </summary>
    public interface ITdKopfVerarbeiter : ITdVerarbeiter
    {
        TdKopf Kopf { get; set; }
    }
}
