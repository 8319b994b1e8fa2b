using System.Drawing;

namespace ElvoNex.Tools
{
    /// <summary>
    /// Verkleinert Bilder auf eine Höchstbreite, Höchsthöhe und Höchstgröße der JPEG-Datei.
    /// </summary>
    public interface IBildSkalierer
    {
        /// <summary>
        /// Liest das Bild der Datei und verkleinert es; das Ergebnis trägt in Tag seine
        /// JPEG-Daten, die die Grenzen einhalten.
        /// </summary>
        Image VerkleinereBild(string dateiPfadName, int maxBreite, int maxHoehe, int maxDateiGroesse);

        /// <summary>
        /// Speichert das Bild als JPEG-Datei.
        /// </summary>
        void SpeichereBild(Image bild, string dateiPfadName);

        /// <summary>
        /// Verkleinert das Bild der Datei und speichert es unter demselben Namen.
        /// </summary>
        void VerkleinereUndSpeichereBild(string dateiPfadName, int maxBreite, int maxHoehe, int maxDateiGroesse);
    }
}
