namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Abgleichstatus einer Lieferavis (dadk_status) und ihrer Positionen (dadp_status).
    /// Die Werte werden als Zahl gespeichert; 9 und 5 schreibt DesAdvDatenVerarbeiter auch als
    /// Literal, 8 prüft er als Literal.
    /// </summary>
    public enum DesAdvAbgleichStatus : byte
    {
        /// <summary>Noch nicht abgeglichen.</summary>
        Unbearbeitet = 0,
        /// <summary>Nachricht mit Fehlern; Position ohne Auftragsposition (Auftrag, Artikel oder Größe fehlt).</summary>
        Error = 5,
        /// <summary>Position gefunden, aber die gelieferte Menge weicht von der bestellten ab.</summary>
        MengeAbweichend = 6,
        /// <summary>Nachricht älter als die Frist der Option 3207.</summary>
        Verfallen = 8,
        /// <summary>Nachricht abgeglichen; Position mit ihrer Auftragsposition gefunden.</summary>
        ImportStatus = 9
    }
}
