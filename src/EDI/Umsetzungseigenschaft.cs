/*
 * Carries one supplier property of an imported article, such as its type, Id and name, together
 * with the supplier settings that the converters read.
 */
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class Umsetzungseigenschaft
    {
        public IArtikelnummerVerwalter ArtikelnummerVerwalter { get; set; }

        /// <summary>
        /// The converters read supplier flags and the default product group from these settings.
        /// </summary>
        public Lein Lieferanteneinstellungen { get; set; }

        public Artikeleigenschaft Eigenschaft { get; set; }
        
        /// <summary>
        /// Some converters use the Id directly as a key, such as a SELVIRO product group or a
        /// width.
        /// </summary>
        public string Id { get; set; }
        
        public string Bezeichnung { get; set; }
        
        public object Eigenschaftswert { get; set; }
        
        public string ExakteEigenschaften { get; set; }
    }
}
