using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Der Mapper der EDI-Übertragungen von Bestellungen (edex).
    /// </summary>
    public interface IEdexMapper : IDatenMapper<Edex>
    {
        /// <summary>
        /// Die nächste Übertragung der Bestellung an den Lieferanten: ein neuer Eintrag mit der
        /// Wiederholungsnummer nach der höchsten gespeicherten (die erste hat 1).
        /// </summary>
        Edex ErmittleNaechsteWiederholungen(ServerParameter parameter, int bestNr, int keyLief);
    }
}
