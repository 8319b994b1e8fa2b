namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Berechnet die abhängigen Werte einer Preisposition (Netto-EK, Kurs, VK, Kalkulation).
    /// </summary>
    public interface IPreisPositionsBerechner
    {
        PreisPosition PreisPosition { get; set; }

        /// <summary>
        /// Der EK netto aus EK brutto, Rabatt in Prozent und Kosten.
        /// </summary>
        decimal BerechneEkNettoAusEkbruttoUndRabattUndKosten(decimal ekBrutto, decimal rabatt, decimal ekKosten);

        /// <summary>
        /// Netto-EK aus Brutto-EK, Rabatt und Kosten; mit vkSollBerechnen der VK aus Netto-EK ×
        /// Kalkulation (korrigiert, mit eckpreisRunden auf Eckpreise), sonst die Kalkulation aus
        /// dem gegebenen VK.
        /// </summary>
        void BerechneWerteAufBasisEkBruttoUndRabattUndKalkulation(bool vkSollBerechnen, bool eckpreisRunden);
    }
}
