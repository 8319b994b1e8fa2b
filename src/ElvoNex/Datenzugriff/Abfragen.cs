using System;
using System.Data;
using MySqlConnector;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Hilfen zum Aufbau von Abfragen.
    /// </summary>
    public static class Abfragen
    {
        public static IDataParameter ErzeugeParameter(string name, object wert)
        {
            return new MySqlParameter(name, wert ?? DBNull.Value);
        }
    }
}
