namespace Implementationen
{
    /// <summary>
    /// Rechnet zwischen EK brutto, Rabatt in Prozent, Kosten und EK netto.
    /// </summary>
    public interface IRabattErmittler
    {
        /// <summary>
        /// Der Rabatt in Prozent, der aus brutto (plus Kosten) netto macht.
        /// </summary>
        decimal BerechneRabatt(decimal brutto, decimal netto, decimal kosten);
    }
}
