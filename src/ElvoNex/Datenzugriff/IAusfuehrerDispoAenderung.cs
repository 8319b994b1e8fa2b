using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schreibt neue Einkaufspreise in die Zeilen (bpag) einer Auftragsposition.
    /// </summary>
    public interface IAusfuehrerDispoAenderung
    {
        void InitialisiereAusfuehrer(IDbZugriff dbZugriff);

        IBuchungsergebnis Execute(ServerParameter parameter, BuchungsparameterDispoAenderung buchungsparameter);
    }
}
