using System.IO;
using System.Text;

namespace Implementationen
{
    /// <summary>
    /// Öffnet eine Importdatei zum zeilenweisen Lesen.
    /// </summary>
    public interface IImportStreamBereitsteller
    {
        /// <param name="dateiname">Pfad der Datei</param>
        /// <param name="kodierung">Die Kodierung; null erkennt sie am Byte-Order-Mark, sonst UTF-8</param>
        TextReader OeffneDatei(string dateiname, Encoding kodierung);
    }
}
