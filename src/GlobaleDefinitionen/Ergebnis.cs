namespace GlobaleDefinitionen
{
    /// <summary>
    /// Das Ergebnis einer Operation: bei Erfolg der Inhalt, sonst die Fehler.
    /// </summary>
    public class Ergebnis<T>
    {
        public T Inhalt { get; private set; }

        public FehlerObjekt Fehler { get; private set; }

        public static Ergebnis<T> Erfolg(T inhalt)
        {
            return new Ergebnis<T> { Inhalt = inhalt, Fehler = new FehlerObjekt() };
        }

        public static Ergebnis<T> Fehlschlag(FehlerObjekt fehler)
        {
            return new Ergebnis<T> { Fehler = fehler };
        }

        /// <summary>
        /// Ein Fehlschlag durch einen unerwarteten Fehler (eine Ausnahme).
        /// </summary>
        public static Ergebnis<T> UnerwarteterFehler(FehlerObjekt fehler)
        {
            return Fehlschlag(fehler);
        }

        public bool Erfolgreich()
        {
            return !Fehler.HatFehler();
        }
    }
}
