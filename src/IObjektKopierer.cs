namespace Implementationen
{
    /// <summary>
    /// Erzeugt tiefe Kopien von Objekten.
    /// </summary>
    public interface IObjektKopierer
    {
        T KopiereObjekt<T>(T quelle);
    }
}
