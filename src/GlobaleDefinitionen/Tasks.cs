namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Tasks, die ein Fabrik-Aufruf oder ein Download unterscheidet. Kein Wert ist 0, weil
    /// EdiFabrik einen fremden Parameter als 0 behandelt.
    /// </summary>
    public enum Tasks
    {
        NOS = 1,
        ORDRSP,
        FUNORDRSP,
        DESADV,
        FUNDESADV,
        BTEORDRSP,
        BTEDESADV,
        INVOIC,
        TGD_IMPORT,
        TGD_SALES_REPORTS,
        SORTIMENTKENNZEICHEN_UMBENENNEN,
        OrderRespVerarbeitung,
        OrderRispoVerarbeitung,
        IposAvisImport,
        GetOrdrsp,
        GetOrdrspAuftraege,
        GetDesadv,
        GetDesadvAuftraege,
        GetInvoic,
        StrichetikettBarcodeDrucken,
        Lieferinformationen,
        PhotoboxImport
    }
}
