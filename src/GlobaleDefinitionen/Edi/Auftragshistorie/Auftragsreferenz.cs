namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Der Stand der Auftragshistorie, gegen den die Differenzen gerechnet werden: der
    /// ursprüngliche Auftrag oder die Auftragsbestätigung.
    /// </summary>
    public enum Auftragsreferenz
    {
        Auftrag,
        Bestaetigung
    }
}
