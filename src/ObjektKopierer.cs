/*
 * KopiereObjekt walks the object graph recursively through _Kopiere, which shares one map from
 * source objects to their copies. An object is put into the map before its members are copied. As
 * a result, cycles and shared references end up pointing at the same single copy instead of
 * recursing without end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt tiefe Kopien: Werte und Zeichenketten werden übernommen, Listen und Objekte mit
    /// parameterlosem Konstruktor Glied für Glied kopiert, jedes Objekt nur einmal.
    /// </summary>
    public class ObjektKopierer : IObjektKopierer
    {
        public T KopiereObjekt<T>(T quelle)
        {
            // The map compares by reference identity, so distinct objects whose Equals says they
            // are equal still get separate copies.
            return (T)_Kopiere(quelle, new Dictionary<object, object>(ReferenceEqualityComparer.Instanz));
        }

        private static object _Kopiere(object quelle, IDictionary<object, object> kopiert)
        {
            if (quelle == null)
                return null;
            var typ = quelle.GetType();
            // Value types are returned as they are, so reference fields inside a struct stay
            // shared with the source.
            if (typ.IsValueType || quelle is string || quelle is Delegate)
                return quelle;
            if (kopiert.TryGetValue(quelle, out var vorhanden))
                return vorhanden;
            if (quelle is Array feld)
            {
                var kopie = Array.CreateInstance(typ.GetElementType(), feld.Length);
                // The array is registered before its elements are copied, so an element that
                // refers back to the array gets this copy.
                kopiert[quelle] = kopie;
                for (var i = 0; i < feld.Length; i++)
                    kopie.SetValue(_Kopiere(feld.GetValue(i), kopiert), i);
                return kopie;
            }
            // The second argument lets non-public parameterless constructors be used; a type
            // without one makes CreateInstance throw.
            var ziel = Activator.CreateInstance(typ, true);
            kopiert[quelle] = ziel;
            // Lists are filled only through Add; their other fields are not copied.
            if (quelle is IList liste && ziel is IList zielListe)
            {
                foreach (var element in liste)
                    zielListe.Add(_Kopiere(element, kopiert));
                return ziel;
            }
            // DeclaredOnly per class in the hierarchy is needed because private fields of base
            // classes are not returned for the derived type.
            for (var t = typ; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var feldInfo in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    feldInfo.SetValue(ziel, _Kopiere(feldInfo.GetValue(quelle), kopiert));
            }
            return ziel;
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instanz = new ReferenceEqualityComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            /// <summary>
            /// RuntimeHelpers.GetHashCode ignores any overridden GetHashCode, which matches the
            /// ReferenceEquals test above.
            /// </summary>
            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
