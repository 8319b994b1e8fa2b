using System;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt allgemeine Teile der Implementationen; die Delegaten lassen sich ersetzen.
    /// </summary>
    public static class ObjektFabrik
    {
        internal static Func<IImportStreamBereitsteller> ImportStreamBereitsteller = () => new ImportStreamBereitsteller();

        /// <exception cref="NotSupportedException">Kann T nicht erstellt werden</exception>
        public static T Erzeuge<T>()
        {
            if (typeof(T) == typeof(IImportStreamBereitsteller))
                return (T)ImportStreamBereitsteller();
            throw new NotSupportedException(typeof(T).ToString());
        }
    }
}
