namespace GlobaleDefinitionen
{
    /// <summary>
    /// Rechnet Beträge zwischen Währungen mit einer Kursliste um.
    /// </summary>
    public interface IWaehrungsumrechner
    {
        void SetzeKursListe(System.Collections.Generic.IList<Kurs> kurse);

        /// <summary>
        /// Der Betrag in der Währung nach, auf Cent gerundet.
        /// </summary>
        decimal Waehrungsumrechnen(decimal betrag, string von, string nach);

        /// <summary>
        /// Der Faktor von der Währung von in die Währung nach (1 bei gleicher Währung).
        /// </summary>
        decimal Wechselkurs(string von, string nach);
    }
}
