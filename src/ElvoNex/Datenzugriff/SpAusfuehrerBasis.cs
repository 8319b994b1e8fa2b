using System;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Führt eine Stored Procedure mit ihren Parametern aus, nach InitialisiereAusfuehrer in der
    /// Transaktion des Aufrufers. Jede Zeile, die die Prozedur zurückgibt (erste Spalte), ist ein
    /// Fehler der Buchung; ohne Zeilen ist sie gelungen.
    /// </summary>
    /// <typeparam name="TParameter">Der Wert, aus dem die Ableitung die Parameter erzeugt.</typeparam>
    /// <typeparam name="TErgebnis">Das Ergebnis, das die Fehler der Buchung trägt.</typeparam>
    public abstract class SpAusfuehrerBasis<TParameter, TErgebnis> where TErgebnis : IBuchungsergebnis
    {
        /// <summary>
        /// Der Name der Prozedur, gesetzt von _SetzeSpAufruf.
        /// </summary>
        protected string _SpAufruf;

        protected readonly IAbfrage _Abfrage;

        protected IDbZugriff _DbZugriff;

        protected SpAusfuehrerBasis()
            : this(DatenzugriffFabrik.Erzeuge<IDbZugriff>(), new Abfrage())
        {
        }

        protected SpAusfuehrerBasis(IDbZugriff dbZugriff, IAbfrage abfrage)
        {
            _DbZugriff = dbZugriff;
            _Abfrage = abfrage;
            _SetzeSpAufruf();
        }

        public void InitialisiereAusfuehrer(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        /// <summary>
        /// Ruft die Prozedur als CALL mit ihren Parametern in deren Reihenfolge auf.
        /// </summary>
        public TErgebnis Execute(ServerParameter serverParameter, TParameter parameter)
        {
            var werte = _ErzeugeParameter(serverParameter, parameter);
            var sql = "CALL " + _SpAufruf + "(" + string.Join(", ", werte.Select(w => w.ParameterName)) + ")";
            var fehler = _DbZugriff.FuehreAbfrageAus(sql, werte, datensatz => Convert.ToString(datensatz.GetValue(0)));

            var ergebnis = _ErzeugeRueckgabewert();
            ergebnis.Buchungsfehler = new FehlerObjekt();
            foreach (var meldung in fehler)
                ergebnis.Buchungsfehler.Add(meldung);
            return ergebnis;
        }

        protected abstract void _SetzeSpAufruf();

        protected abstract IDataParameter[] _ErzeugeParameter(ServerParameter serverParameter, TParameter parameter);

        protected abstract TErgebnis _ErzeugeRueckgabewert();
    }
}
