using System.Globalization;
using System.Resources;

namespace ElvoNex.Resourcen
{
    /// <summary>
    /// Liest die Texte aus der Resourcendatei Resourcen.resx dieser Assembly. Ein Schlüssel ohne
    /// Text ergibt den Schlüssel selbst.
    /// </summary>
    public class WinWaResourcenManager : IWinWaResourcenManager
    {
        private static readonly ResourceManager _Resourcen =
            new ResourceManager("ElvoNex.Resourcen.Resourcen", typeof(WinWaResourcenManager).Assembly);

        private CultureInfo _Kultur = CultureInfo.InvariantCulture;

        public string this[string schluessel]
        {
            get { return _Resourcen.GetString(schluessel, _Kultur) ?? schluessel; }
        }

        public void SetzeKulturAusSprache(string sprache)
        {
            _Kultur = string.IsNullOrEmpty(sprache) ? CultureInfo.InvariantCulture : new CultureInfo(sprache);
        }
    }
}
