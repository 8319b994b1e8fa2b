namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Rolle einer ILN im Kopf eines Lieferavis.
    /// </summary>
    public enum IlnTyp
    {
        Lieferant = 1,
        Hersteller = 2,
        Lieferort = 3
    }
}
