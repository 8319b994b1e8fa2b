namespace GlobaleDefinitionen
{
    /// <summary>
    /// Feste Werte, die mehrere Teile teilen.
    /// </summary>
    public static class Konstanten
    {
        /// <summary>Das Präfix einer gesplitteten Auftragsnummer ("Nr#Filiale").</summary>
        public const string PraefixAuftragssplitting = "NV#";
        /// <summary>Das Präfix einer gesplitteten Auftragsnummer bei Lego.</summary>
        public const string PraefixLegoAuftragssplitting = "LG#";
    }
}
