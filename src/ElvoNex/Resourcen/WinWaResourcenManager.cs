using System.Collections.Generic;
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

        private static readonly Dictionary<string, string> _Sprachkulturen = new Dictionary<string, string>
        {
            { "D", "de-DE" }, { "E", "en-GB" }, { "F", "fr-FR" }, { "I", "it-IT" }, { "NL", "nl-NL" }
        };

        private CultureInfo _Kultur = CultureInfo.InvariantCulture;

        public string this[string schluessel]
        {
            get { return _Resourcen.GetString(schluessel, _Kultur) ?? schluessel; }
        }

        /// <summary>
        /// Ein Resourcenmanager, dessen Kultur schon aus der Sprache gesetzt ist.
        /// </summary>
        public static WinWaResourcenManager ErstelleResourcenManager(string sprache)
        {
            var manager = new WinWaResourcenManager();
            manager.SetzeKulturAusSprache(sprache);
            return manager;
        }

        public void SetzeKulturAusSprache(string sprache)
        {
            // The program's language codes are letters ("D" for German), not culture names.
            string kultur;
            if (string.IsNullOrEmpty(sprache))
                _Kultur = CultureInfo.InvariantCulture;
            else
                _Kultur = new CultureInfo(_Sprachkulturen.TryGetValue(sprache.ToUpperInvariant(), out kultur) ? kultur : sprache);
        }
    }
}
