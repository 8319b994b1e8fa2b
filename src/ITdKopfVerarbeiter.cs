/*
 * Collects the header fields of one import file into a TdKopf. TdImportierer routes each named
 * text value of the header section to Verarbeite and resets the processor with SetzeZurueck when a
 * header section opens. It reads Kopf later, when the file is stored.
 */
namespace Implementationen
{
    public interface ITdKopfVerarbeiter : ITdVerarbeiter
    {
        TdKopf Kopf { get; set; }
    }

    public class TdKopfVerarbeiter : ITdKopfVerarbeiter
    {
        public TdKopf Kopf { get; set; }

        /// <summary>
        /// Builds Kopf at once, so it is never null and every field starts as an empty string.
        /// </summary>
        public TdKopfVerarbeiter()
        {
            _ErstelleKopf();
        }

        private void _ErstelleKopf()
        {
            Kopf = new TdKopf();
            SetzeZurueck();
        }

        /// <summary>
        /// Names are compared case-sensitively with upper-case keys, and TdDateiImportierer
        /// upper-cases element names before calling. Unknown names are ignored, and a repeated name
        /// overwrites the earlier value.
        /// </summary>
        public void Verarbeite(string name, string value)
        {
            switch (name)
            {
                case "DOKUMENTTYP":
                    Kopf.DokumentTyp = value;
                    break;

                case "DOKUMENTID":
                    Kopf.DokumentId = value;
                    break;

                case "DOKUMENTNUMMER":
                    Kopf.DokumentNummer = value;
                    break;

                case "DOKUMENTDATUM":
                    Kopf.DokumentDatum = value;
                    break;

                case "ABSENDERID":
                    Kopf.AbsenderId = value;
                    break;

                case "EMPFAENGERID":
                    Kopf.EmpfaengerId = value;
                    break;
            }
        }

        /// <summary>
        /// Nothing needs finishing here, because each value is already written to Kopf as it
        /// arrives.
        /// </summary>
        public void BeendeVerarbeitungFuer(string name)
        {

        }

        /// <summary>
        /// Sets empty strings, not null; a missing document id is stored as 0.
        /// </summary>
        public void SetzeZurueck()
        {
            // Clears the fields of the existing Kopf object instead of creating a new one, so any
            // caller holding Kopf sees the reset values.
            Kopf.DokumentTyp = string.Empty;
            Kopf.DokumentId = string.Empty;
            Kopf.DokumentNummer = string.Empty;
            Kopf.DokumentDatum = string.Empty;
            Kopf.AbsenderId = string.Empty;
            Kopf.EmpfaengerId = string.Empty;
        }
    }

    public class TdKopf
    {
        public string DokumentTyp;
        public string DokumentId;
        public string DokumentNummer;
        public string DokumentDatum;
        public string AbsenderId;
        public string EmpfaengerId;
    }
}
