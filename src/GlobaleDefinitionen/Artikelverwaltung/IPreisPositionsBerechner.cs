namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Berechnet die Preise einer Preisposition.
    /// </summary>
    public interface IPreisPositionsBerechner
    {
        /// <summary>
        /// Der EK netto aus EK brutto, Rabatt in Prozent und Kosten.
        /// </summary>
        decimal BerechneEkNettoAusEkbruttoUndRabattUndKosten(decimal ekBrutto, decimal rabatt, decimal ekKosten);
    }
}
