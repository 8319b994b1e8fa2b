using System;
using System.Collections.Generic;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Zugang zur Datenbank: führt Abfragen und Befehle aus, auf Wunsch in einer Transaktion.
    /// </summary>
    public interface IDbZugriff : IDisposable
    {
        IList<T> FuehreAbfrageAus<T>(string sql, IEnumerable<IDataParameter> parameter, Func<IDataRecord, T> erzeuge);

        int FuehreBefehlAus(string sql, IEnumerable<IDataParameter> parameter);

        object FuehreSkalarAus(string sql, IEnumerable<IDataParameter> parameter);

        void BeginneTransaktion();

        void BestaetigeTransaktion();

        void VerwerfeTransaktion();
    }
}
