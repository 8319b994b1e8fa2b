using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Basis der Datenobjekte: der Bearbeitungszustand und die Angaben, unter denen ein Objekt
    /// angezeigt und wiedergefunden wird.
    /// </summary>
    [DataContract]
    public abstract class AbbildungBasis : IAbbildung
    {
        [DataMember]
        public ElementStatus Status { get; set; }

        public virtual IComparable Kennzeichen
        {
            get { return null; }
        }

        public virtual object Schluessel
        {
            get { return null; }
        }

        public virtual string Bezeichnung
        {
            get { return string.Empty; }
        }
    }
}
