/*
 * Validates the receiver field of an ENV record and keeps it in Receiver, which the processor
 * reads after each ENV record.
 */
using System;
using System.Runtime.Serialization;
using ElvoNex.Resourcen;

namespace Implementationen.EDI
{
    [DataContract]
    public class DesAdvCsvEnvelope : DesAdvCsvBasis, IDesAdvCsvEnvelope
    {
        [DataMember]
        public string Receiver { get; set; }

        /// <summary>
        /// Analysiert einen kompletten GS1-CSV-ENV Datensatz und
        /// speichert ihn in den entsprechenden Klassenelementen.
        /// </summary>
        public void VerarbeiteDatensatz(string[] datensatz)
        {
            // The fields are read from Elemente afterwards; validation runs before storing, so
            // Receiver keeps its previous value when a check throws.
            _SpeichereDatensatzImElementeArray(datensatz);
            _IstDerEmpfaengerRichtigAngegeben();
            _SpeichereDenEmpfaenger();
        }

        
        private void _IstDerEmpfaengerRichtigAngegeben()
        {
            if (string.IsNullOrEmpty(Elemente[2]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DerReceiverImEnvelopIstNichtVorhanden"]);

            // Only exactly 13 characters are accepted; a 12- or 14-character value throws.
            if (Elemente[2].Length != 13)
                throw new ArgumentException(StaticsResourcen.Resourcen["DerReceiverImEnvelopHatNichtDieErforderlicheLaengeVon13Zeichen"]);
        }

        private void _SpeichereDenEmpfaenger()
        {
            Receiver = Elemente[2];
        }
    }
}
