/*
 * Collects the error entries of an operation and treats it as successful only while no entry
 * exists. Every constructor with arguments goes through the parameterless one, which creates the
 * list, and then adds one Fehler, so an object built with a message already counts as failed. The
 * Add overloads all end in Add(Fehler). AddRange copies the entries of another object. Anzeigetext
 * and ToString join the messages with newlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Sammelt die Fehler einer Operation. Ohne Fehlermeldung gilt die Operation als erfolgreich.
    /// </summary>
    [DataContract]
    public class FehlerObjekt
    {
        public FehlerObjekt()
        {
            Fehlermeldungen = new List<Fehler>();
        }

        public FehlerObjekt(string fehlermeldung) : this(fehlermeldung, null)
        {
        }

        public FehlerObjekt(string fehlermeldung, string feld) : this(fehlermeldung, feld, FehlerNummer.KeinFehler)
        {
        }

        public FehlerObjekt(string fehlermeldung, string feld, FehlerNummer nummer) : this()
        {
            Add(new Fehler { Fehlermeldung = fehlermeldung, Feld = feld, Nummer = nummer });
        }

        /// <summary>
        /// The enum name becomes the message: FehlerBeimSpeichern yields the text
        /// "FehlerBeimSpeichern". Even a zero number adds an entry, so HatFehler then returns true.
        /// </summary>
        public FehlerObjekt(FehlerNummer nummer) : this(nummer.ToString(), null, nummer)
        {
        }

        [DataMember]
        public List<Fehler> Fehlermeldungen { get; set; }

        /// <summary>
        /// Der Schlüssel eines beim Speichern neu eingefügten Datensatzes.
        /// </summary>
        [DataMember]
        public string EingefuegterSchluessel { get; set; }

        /// <summary>
        /// Die Fehlermeldungen zur Anzeige, eine je Zeile.
        /// </summary>
        public string Anzeigetext()
        {
            return string.Join(System.Environment.NewLine, (Fehlermeldungen ?? new List<Fehler>()).Select(f => f.Fehlermeldung));
        }

        public bool HatFehler()
        {
            // Only the count matters, so an entry with an empty or null message still marks
            // failure.
            return Fehlermeldungen != null && Fehlermeldungen.Any();
        }

        public void Add(string fehlermeldung)
        {
            Add(fehlermeldung, null);
        }

        public void Add(string fehlermeldung, object feld)
        {
            Add(new Fehler { Fehlermeldung = fehlermeldung, Feld = feld?.ToString() });
        }

        /// <summary>
        /// Creates the list first if the property was set to null, so adding never meets a null
        /// list.
        /// </summary>
        public void Add(Fehler fehler)
        {
            (Fehlermeldungen ?? (Fehlermeldungen = new List<Fehler>())).Add(fehler);
        }

        /// <summary>
        /// Übernimmt die Fehler eines anderen Objekts; null wird übergangen.
        /// </summary>
        public void AddRange(FehlerObjekt fehlerObjekt)
        {
            if (fehlerObjekt?.Fehlermeldungen == null)
                return;

            // The same Fehler instances end up in both objects; they are shared, not copied.
            foreach (var fehler in fehlerObjekt.Fehlermeldungen)
                Add(fehler);
        }

        public override string ToString()
        {
            // A null list gives string.Empty here, the same text Anzeigetext returns for it.
            return Fehlermeldungen == null
                ? string.Empty
                : string.Join(Environment.NewLine, Fehlermeldungen.Select(f => f.Fehlermeldung));
        }
    }
}
