namespace ElvoNex.GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Arten, einen Größengang zu den Größen eines Lieferanten zu ermitteln. Der
    /// GroessengangSucher versucht sie in dieser Reihenfolge (GgFedasMinusErmittlerWeb nur vorab,
    /// wenn IposSelviro gesetzt ist); Keiner heißt: noch keiner hat einen gefunden.
    /// </summary>
    public enum GgErmittlerTyp
    {
        KeineUmrechnung,
        Schuh,
        SchuheMinusAufHalbeGroessen,
        SchuhKommaAufPunkt,
        Fedas,
        FedasOhneSlash,
        FedasPunktAufKomma,
        FedasMinusAufHalbeGroessen,
        FedasOhneMinusOhneSlash,
        FedasOhneSlashOhneMinus,
        Web,
        WebOhneSlash,
        WebPunktAufKomma,
        WebOhneMinusOhneSlash,
        WebOhneSlashOhneMinus,
        BteTextil,
        Unbekannt,
        GgFedasMinusErmittlerWeb,
        Keiner
    }
}
