namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Art eines Filterkriteriums. Die Datenzugriffsschicht verknüpft Kriterien mit UND;
    /// ein Kriterium mit FilterListe bildet eine Klammer, deren Glieder bei Oder, FilterListe,
    /// MitFilterListe und GruppierenBeginn mit ODER, sonst mit UND verknüpft werden. Aufeinanderfolgende einfache
    /// Kriterien mit Oder bilden ebenso eine ODER-Klammer. Die übrigen Namen stehen so im
    /// Code und werden wie ein einfaches Feldkriterium behandelt.
    /// </summary>
    public enum Filtertyp
    {
        Feld,
        String,
        Einfach,
        Default,
        Normaler,
        Tabelle,
        FILTER,
        Vergleichsfilter,
        Vergleich,
        ISTGleich,
        Equal,
        Datenfilter,
        Datenfeldwert,
        DatenVanilleSql,
        WhereFilter,
        WHERE,
        StartFest,
        StartVariable,
        Artikel,
        ArtikelNummer,
        Feldname,
        Originalgroesse,
        ETOS,
        Asc,
        VergleicheAndereTabelle,
        UND,
        Und,
        und,
        AND,
        And,
        AndFilter,
        Und_Ohne_Klammer,
        GruppierenBeginn,
        Oder,
        FilterListe,
        MitFilterListe
    }
}
