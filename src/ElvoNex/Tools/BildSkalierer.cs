/*
 * Shrinks an image file to fit a width, a height and a JPEG byte budget. The size is first cut to
 * the box, then JPEG qualities from 90 down to 10 are tried. If none fits, the size shrinks by a
 * quarter and the qualities are tried again. The accepted JPEG bytes are kept in the returned
 * image's Tag, and SpeichereBild writes them back verbatim, so the file has exactly the size that
 * was checked.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace ElvoNex.Tools
{
    /// <summary>
    /// Verkleinert ein Bild mit gleichem Seitenverhältnis, bis es in Breite und Höhe passt (es
    /// wird nie vergrößert), und speichert es als JPEG. Ist die Datei dann größer als erlaubt,
    /// wird die JPEG-Qualität in Zehnerschritten gesenkt und, reicht das nicht, das Bild um ein
    /// Viertel weiter verkleinert.
    /// </summary>
    public class BildSkalierer : IBildSkalierer
    {
        /// <summary>
        /// Quality is a long because the JPEG Quality encoder parameter takes a long; the steps 90,
        /// 80 … 10 give nine tries per size.
        /// </summary>
        private const long _StartQualitaet = 90;
        private const long _MinQualitaet = 10;
        private const long _QualitaetsSchritt = 10;

        public Image VerkleinereBild(string dateiPfadName, int maxBreite, int maxHoehe, int maxDateiGroesse)
        {
            // Reading the bytes first means the Bitmap holds a memory stream instead of the file,
            // so VerkleinereUndSpeichereBild can overwrite the same path.
            using (var quelle = new Bitmap(new MemoryStream(File.ReadAllBytes(dateiPfadName))))
            {
                // The factor is capped at 1.0, so nothing is enlarged; e.g. 4000x3000 into 800x800
                // gives min(0.2, 0.267) = 0.2, which is 800x600.
                var faktor = Math.Min(1.0, Math.Min((double)maxBreite / quelle.Width, (double)maxHoehe / quelle.Height));
                while (true)
                {
                    // Sizes are truncated but kept at 1 pixel or more, so a maximum of 0 still
                    // yields a 1x1 image.
                    var breite = Math.Max(1, (int)(quelle.Width * faktor));
                    var hoehe = Math.Max(1, (int)(quelle.Height * faktor));
                    using (var bild = _Skaliere(quelle, breite, hoehe))
                    {
                        for (var qualitaet = _StartQualitaet; qualitaet >= _MinQualitaet; qualitaet -= _QualitaetsSchritt)
                        {
                            var daten = _AlsJpeg(bild, qualitaet);
                            if (daten.Length <= maxDateiGroesse)
                            {
                                var ergebnis = Image.FromStream(new MemoryStream(daten));
                                ergebnis.Tag = daten;
                                return ergebnis;
                            }
                        }
                    }
                    // The loop stops with an exception only when even a 1x1 image at quality 10 is
                    // too big.
                    if (breite == 1 && hoehe == 1)
                    {
                        throw new InvalidOperationException("Das Bild " + dateiPfadName + " passt nicht in " + maxDateiGroesse + " Bytes.");
                    }
                    // E.g. 800x600 becomes 600x450, then 450x337.
                    faktor *= 0.75;
                }
            }
        }

        /// <summary>
        /// Ein Bild aus VerkleinereBild wird mit seinen JPEG-Daten (Tag) geschrieben, jedes
        /// andere als JPEG gespeichert.
        /// </summary>
        public void SpeichereBild(Image bild, string dateiPfadName)
        {
            var daten = bild.Tag as byte[];
            if (daten != null)
            {
                File.WriteAllBytes(dateiPfadName, daten);
                return;
            }
            bild.Save(dateiPfadName, ImageFormat.Jpeg);
        }

        public void VerkleinereUndSpeichereBild(string dateiPfadName, int maxBreite, int maxHoehe, int maxDateiGroesse)
        {
            using (var bild = VerkleinereBild(dateiPfadName, maxBreite, maxHoehe, maxDateiGroesse))
            {
                SpeichereBild(bild, dateiPfadName);
            }
        }

        private static Bitmap _Skaliere(Image quelle, int breite, int hoehe)
        {
            var bild = new Bitmap(breite, hoehe);
            using (var grafik = Graphics.FromImage(bild))
            {
                grafik.InterpolationMode = InterpolationMode.HighQualityBicubic;
                grafik.DrawImage(quelle, 0, 0, breite, hoehe);
            }
            return bild;
        }

        private static byte[] _AlsJpeg(Image bild, long qualitaet)
        {
            var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (var parameter = new EncoderParameters(1))
            using (var strom = new MemoryStream())
            {
                parameter.Param[0] = new EncoderParameter(Encoder.Quality, qualitaet);
                bild.Save(strom, codec, parameter);
                return strom.ToArray();
            }
        }
    }
}
