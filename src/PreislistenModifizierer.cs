/*
 * ErzeugeNeuenPreisAus builds a new price position whose Ek and Vk are copied property by
 * property, so reference-typed property values end up shared between original and copy.
 */
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Kopiert Preispositionen (flache Kopie von Ek und Vk); die Kopie ist neu.
    /// </summary>
    public class PreislistenModifizierer : IPreislistenModifizierer
    {
        public PreisPosition ErzeugeNeuenPreisAus(PreisPosition preis)
        {
            return new PreisPosition
            {
                Ek = preis.Ek == null ? null : _Kopiere(preis.Ek),
                Vk = preis.Vk == null ? null : _Kopiere(preis.Vk),
                Status = ElementStatus.Neu
            };
        }

        private static T _Kopiere<T>(T quelle) where T : new()
        {
            var kopie = new T();
            // Only public properties that can be both read and written are copied; fields and
            // read-only properties keep whatever new T() gives them.
            foreach (var eigenschaft in typeof(T).GetProperties().Where(e => e.CanRead && e.CanWrite))
            {
                eigenschaft.SetValue(kopie, eigenschaft.GetValue(quelle));
            }
            return kopie;
        }
    }
}
