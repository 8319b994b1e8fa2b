namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Wird gerufen, nachdem ein Preispositionsberechner die Werte einer Preisposition geändert hat.
    /// </summary>
    public delegate void RueckrufFuerPreisPositionsAenderungenDelegate(PreisPosition preisPosition);
}
