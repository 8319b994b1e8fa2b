namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Eigenschaften eines Artikels, deren Lieferantenwerte auf Stammdaten umgesetzt werden.
    /// </summary>
    public enum Artikeleigenschaft
    {
        Farbe = 1,
        Farbbezeichnung,
        Material,
        Form,
        Weite,
        Absatz,
        Futter,
        Sohle,
        Erlebniskollektion,
        Branche,
        Saison,
        Zielgruppe,
        Warengruppe,
        Trademark,
        Lagerplatz,
        Memo
    }
}
