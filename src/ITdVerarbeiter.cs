/*
 * Base contract for name-value processing, with an end call per name and a reset.
 */
namespace Implementationen
{
    public interface ITdVerarbeiter
    {
        void Verarbeite(string name, string value);

        void BeendeVerarbeitungFuer(string name);

        void SetzeZurueck();
    }
}
