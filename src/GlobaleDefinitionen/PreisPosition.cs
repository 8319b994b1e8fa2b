using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Preis einer Größe: Einkaufspreis (arek) und Verkaufspreis (arvk), die zusammen gelten.
    /// </summary>
    [DataContract]
    public class PreisPosition : AbbildungBasis
    {
        [DataMember] public Arek Ek { get; set; }
        [DataMember] public Arvk Vk { get; set; }

        /// <summary>
        /// Setzt den Status der Preisposition und ihrer EK- und VK-Zeile.
        /// </summary>
        public void SetzePreisStatus(ElementStatus status)
        {
            Status = status;
            if (Ek != null) Ek.Status = status;
            if (Vk != null) Vk.Status = status;
        }

        /// <summary>
        /// Setzt das Gültig-ab-Datum (Tag) und das Bearbeitungsdatum von EK und VK.
        /// </summary>
        public void SetzeAbDatumUndEditdatAuf(DateTime datum)
        {
            if (Ek != null)
            {
                Ek.arek_ab = datum.Date;
                Ek.arek_editdat = datum;
            }
            if (Vk != null)
            {
                Vk.arvk_ab = datum.Date;
                Vk.arvk_editdat = datum;
            }
        }
    }
}
