namespace ElvoNex.FTP
{
    /// <summary>
    /// Upload für Schaufenster-Dateien: die Datei wird unter "&lt;Name&gt;.tmp" übertragen und erst
    /// danach in ihren Namen umbenannt, so dass der Schaufenster-Import auf dem Server nur
    /// vollständige Dateien sieht. Ein fehlgeschlagener Upload hinterlässt höchstens die .tmp-Datei.
    /// Die Konfiguration muss vorher gelesen sein.
    /// </summary>
    public class FtpSchaufensterDateiUpload : FtpDateiUpload
    {
        private const string _TemporaereEndung = ".tmp";

        public FtpSchaufensterDateiUpload(IFtpKonfiguration konfiguration) : base(konfiguration)
        {
        }

        protected override string _Uebertragungsname(string dateiname)
        {
            return dateiname + _TemporaereEndung;
        }
    }
}
