/*
 * Validates a PAC record and keeps its package number and package count in properties, which the
 * processor reads after each call.
 */
using System;
using System.Runtime.Serialization;
using ElvoNex.Resourcen;

namespace Implementationen.EDI
{
    [DataContract]
    public class DesAdvCsvPackage : DesAdvCsvBasis, IDesAdvCsvPackage
    {
        [DataMember]
        public string PaketNummer { get; set; }

        [DataMember]
        public int AnzahlDerPakete { get; set; }

        /// <summary>
        /// Analysiert einen kompletten GS1-CSV-PAC Datensatz und
        /// speichert ihn in den entsprechenden Klassenelementen.
        /// </summary>
        public void VerarbeiteDatensatz(string[] datensatz)
        {
            _SpeichereDatensatzImElementeArray(datensatz);
            // The number in element 1 is required; a record without it throws before either
            // property changes.
            _IstDiePaketnummerAngegeben();
            _SpeichereDiePaketnummer();
            _SpeichereDieAnzahlDerPakete();
        }

        private void _IstDiePaketnummerAngegeben()
        {
            if (string.IsNullOrEmpty(Elemente[1]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DiePaketnummerImPackageIstNichtVorhanden"]);
        }

        private bool _IstDieAnzahlDerPaketeAngegeben()
        {
            return !string.IsNullOrEmpty(Elemente[2]);
        }

        private void _SpeichereDiePaketnummer()
        {
            // The package number is kept as text, with no format check.
            PaketNummer = Elemente[1];
        }

        private void _SpeichereDieAnzahlDerPakete()
        {
            // An empty element 2 gives a count of 0 rather than an error; a non-empty value must
            // convert to an integer.
            if (_IstDieAnzahlDerPaketeAngegeben())
                AnzahlDerPakete = _KonvertiereZumInteger(Elemente[2], StaticsResourcen.Resourcen["DieAnzahlDerPaketeImPackageKannNichtAlsIntegerInterpretiertWerden"]);
            else
                AnzahlDerPakete = 0;
        }
    }
}
