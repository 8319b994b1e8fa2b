namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Bearbeitungszustand eines Datenobjekts; das Speichern richtet sich danach (neu:
    /// einfügen, geändert: aktualisieren, gelöscht: löschen, unverändert: nichts tun).
    /// Mehrere Namen stehen für denselben Zustand, weil der Code sie nebeneinander verwendet.
    /// </summary>
    public enum ElementStatus
    {
        Unveraendert = 0,
        Original = 0,
        NORMAL = 0,
        Neu = 1,
        NEU = 1,
        New = 1,
        Geaendert = 2,
        Modified = 2,
        Bearbeitet = 2,
        Editiert = 2,
        Aktualisiert = 2,
        Aktiv = 2,
        Geloescht = 3,
        Aus = 3,
        Deaktiviert = 3,
        Inputstatus = 4
    }
}
