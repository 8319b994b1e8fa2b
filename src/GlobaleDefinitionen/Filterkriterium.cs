/*
 * Builds the criteria that the data layer turns into query conditions. The static helpers create
 * one criterion from type, operator, field and value, or wrap it in a one-element list. The
 * generic overload reads the field name from a lambda such as x => x.fili_fili.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Kriterium einer Abfrage: Tabellenfeld (oder SQL-Ausdruck), Operator und Wert. Ein
    /// Kriterium mit FilterListe steht für eine Gruppe von Kriterien.
    /// </summary>
    [DataContract]
    public class Filterkriterium
    {
        [DataMember]
        public Filtertyp Filtertyp { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public string Tabellenfeld { get; set; }

        [DataMember]
        public object Wert { get; set; }

        [DataMember]
        public List<Filterkriterium> FilterListe { get; set; }

        public static Filterkriterium FilterkriteriumFuer(Filtertyp filtertyp, string @operator, string tabellenfeld, object wert)
        {
            return new Filterkriterium { Filtertyp = filtertyp, Operator = @operator, Tabellenfeld = tabellenfeld, Wert = wert };
        }

        public static List<Filterkriterium> FilterkriterienFuer(Filtertyp filtertyp, string @operator, string tabellenfeld, object wert)
        {
            return new List<Filterkriterium> { FilterkriteriumFuer(filtertyp, @operator, tabellenfeld, wert) };
        }

        /// <summary>
        /// Das Tabellenfeld ist der Name der Eigenschaft, auf die der Ausdruck zeigt.
        /// </summary>
        public static List<Filterkriterium> FilterkriterienFuer<T>(Filtertyp filtertyp, string @operator, Expression<Func<T, object>> feld, object wert)
        {
            // Only the body is inspected: it is the member access, possibly wrapped in a
            // conversion.
            return FilterkriterienFuer(filtertyp, @operator, _ErmittleFeldname(feld.Body), wert);
        }

        private static string _ErmittleFeldname(Expression ausdruck)
        {
            // A value-type property, such as int fili_fili, appears under Func<T, object> as
            // Convert(x.fili_fili); unwrapping recursively reaches the member access.
            var unaer = ausdruck as UnaryExpression;
            if (unaer != null)
                return _ErmittleFeldname(unaer.Operand);

            // Any other body, such as a method call or a constant, is not a MemberExpression and
            // makes this cast throw InvalidCastException.
            return ((MemberExpression)ausdruck).Member.Name;
        }
    }
}
