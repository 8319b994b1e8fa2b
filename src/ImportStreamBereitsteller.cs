using System;
using System.IO;
using System.Text;
using ElvoNex.Resourcen;

namespace Implementationen
{
    /// <summary>
    /// Öffnet Importdateien aus dem Dateisystem. Ein fehlender Name und eine fehlende Datei werden
    /// mit den Texten gemeldet, an denen der ODBC-Aufrufer seine Fehlernummern erkennt.
    /// </summary>
    public class ImportStreamBereitsteller : IImportStreamBereitsteller
    {
        public TextReader OeffneDatei(string dateiname, Encoding kodierung)
        {
            if (string.IsNullOrEmpty(dateiname))
                throw new ArgumentException(StaticsResourcen.Resourcen["DerDateinameWurdeNichtAngegeben"]);
            if (!File.Exists(dateiname))
                throw new FileNotFoundException(StaticsResourcen.Resourcen["DieDateiIstNichtVorhanden"], dateiname);

            return new StreamReader(dateiname, kodierung ?? Encoding.UTF8, kodierung == null);
        }
    }
}
