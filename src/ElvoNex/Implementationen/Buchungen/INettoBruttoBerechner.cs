namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Rechnet Preise zwischen netto und brutto um.
    /// </summary>
    public interface INettoBruttoBerechner
    {
        decimal BerechneBrutto(decimal netto, decimal mwstProzent);

        decimal BerechneNetto(decimal brutto, decimal mwstProzent);
    }
}
