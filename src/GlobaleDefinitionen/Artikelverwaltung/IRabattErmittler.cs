namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Der Einkaufsrabatt in Prozent zwischen Brutto- und Netto-EK (netto = brutto × (1 − rabatt/100) + kosten).
    /// </summary>
    public interface IRabattErmittler
    {
        decimal BerechneRabatt(decimal brutto, decimal netto, decimal kosten);
    }
}
