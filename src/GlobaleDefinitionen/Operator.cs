namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Vergleichsoperatoren eines Filterkriteriums, so wie sie in die WHERE-Bedingung
    /// eingehen.
    /// </summary>
    public static class Operator
    {
        public const string Gleich = "=";
        public const string Ungleich = "<>";
        public const string GroesserAls = ">";
        public const string GroesserGleich = ">=";
        public const string KleinerAls = "<";
        public const string KleinerGleich = "<=";
        public const string IstNull = "IS NULL";
        public const string IstNichtNull = "IS NOT NULL";
        public const string SelectIn = "IN";
    }
}
