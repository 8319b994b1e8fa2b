namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Datenobjekt, das eine Tabellenzeile abbildet.
    /// </summary>
    public interface IAbbildung
    {
        ElementStatus Status { get; set; }
    }
}
