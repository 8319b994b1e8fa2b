/*
 * Serves as a swappable factory for the DES-Advice processing objects: each interface has a static
 * delegate field that builds its default implementation, Erzeuge<T> picks the delegate matching T
 * by exact type comparison and calls it, and Reset puts every delegate back to its default
 * constructor. Because the delegates are static and internal, code in the same assembly, such as a
 * test, can assign a delegate that returns a mock. That replacement is seen by every caller in the
 * process until Reset runs, including default constructors such as DesAdvVervollstaendiger's. By
 * default every Erzeuge call yields a fresh instance.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI
{
    /// <summary>
    /// Stellt Instanzen der für Das DesAdv-Packages benötigten Klassen zur Verfügung.
    /// Abhängigkeiten können über den DesAdvObjektFabrik gesteuert werden (siehe auch
    /// Dependency Injection, Mocking und Unit Tests)
    /// </summary>
    public static class DesAdvObjektFabrik
    {
        #region Felder

        /// <summary>
        /// Each delegate is invoked on every request, so by default callers never share an
        /// instance; assigning a delegate that returns one fixed object makes all later requests
        /// for that interface receive that same object.
        /// </summary>
        internal static Func<IDesAdvAbgleicher> DesAdvAbgleicherObjekt = () => new DesAdvAbgleicher();
        internal static Func<IDesAdvCsvImportierer> DesAdvCsvImportierer = () => new DesAdvCsvImportierer();
        internal static Func<IDesAdvCsvKonverter> DesAdvCsvKonverter = () => new DesAdvCsvKonverter();
        internal static Func<IDesAdvMapper> DesAdvMapper = () => new DesAdvMapper();
        internal static Func<IDesAdvAbgleicher> DesAdvAbgleicher = () => new DesAdvAbgleicher();
        internal static Func<IDesAdvWandler> DesAdvWandler = () => new DesAdvWandler();
        internal static Func<IDesAdvCsvVerarbeiter> DesAdvCsvVerarbeiter = () => new DesAdvCsvVerarbeiter();
        internal static Func<IDesAdvCsvEnvelope> DesAdvCsvEnvelope = () => new DesAdvCsvEnvelope();
        internal static Func<IDesAdvCsvHeader> DesAdvCsvHeader = () => new DesAdvCsvHeader();
        internal static Func<IDesAdvCsvPackage> DesAdvCsvPackage = () => new DesAdvCsvPackage();
        internal static Func<IDesAdvCsvLine> DesAdvCsvLine = () => new DesAdvCsvLine();
        internal static Func<IDesAdvCsvControl> DesAdvCsvControl = () => new DesAdvCsvControl();
        internal static Func<IDesAdvVervollstaendiger> DesAdvVervollstaendiger = () => new DesAdvVervollstaendiger();
        internal static Func<IDesAdvSchluesselVergeber> DesAdvSchluesselVergeber = () => new DesAdvSchluesselVergeber();
        internal static Func<IDesAdvIlnAufloeser> DesAdvIlnAufloeser = () => new DesAdvIlnAufloeser();
        #endregion


        #region Methoden

        /// <summary>
        /// Setzt alle gespeicherten Abhängigkeiten zurück und stellt sie auf die Standardwerte ein
        /// </summary>
        public static void Reset()
        {
            // Reset has to assign the same defaults as the field initializers above; a test that
            // swaps a delegate and skips Reset leaves the substitute active for every later caller
            // in the process.
            DesAdvAbgleicherObjekt = () => new DesAdvAbgleicher();
            DesAdvCsvImportierer = () => new DesAdvCsvImportierer();
            DesAdvCsvKonverter = () => new DesAdvCsvKonverter();
            DesAdvMapper = () => new DesAdvMapper();
            DesAdvAbgleicher = () => new DesAdvAbgleicher();
            DesAdvWandler = () => new DesAdvWandler();
            DesAdvCsvVerarbeiter = () => new DesAdvCsvVerarbeiter();
            DesAdvCsvEnvelope = () => new DesAdvCsvEnvelope();
            DesAdvCsvHeader = () => new DesAdvCsvHeader();
            DesAdvCsvPackage = () => new DesAdvCsvPackage();
            DesAdvCsvLine = () => new DesAdvCsvLine();
            DesAdvCsvControl = () => new DesAdvCsvControl();
            DesAdvVervollstaendiger = () => new DesAdvVervollstaendiger();
            DesAdvSchluesselVergeber = () => new DesAdvSchluesselVergeber();
            DesAdvIlnAufloeser = () => new DesAdvIlnAufloeser();
        }

        /// <summary>
        /// Erzeugt ein neues Objekt des angegebenen Typs.
        /// </summary>
        /// <typeparam name="T">Schnittstelle, welche erzeugt werden soll</typeparam>
        /// <returns>Eine Instanz des Objektes T</returns>
        /// <exception cref="NotSupportedException">Kann T nicht erstellt werden</exception>
        public static T Erzeuge<T>()
        {
            // The checks run in order and the first exact match on typeof(T) returns, so T has to
            // be the interface itself: asking for a concrete class such as DesAdvMapper, or for
            // any interface not listed, reaches the NotSupportedException at the end.
            if (typeof(T) == typeof(IDesAdvAbgleicher))
            {
                // The delegate returns the interface type, and the cast to T succeeds because T
                // was just shown to be that interface.
                return (T)DesAdvAbgleicherObjekt();
            }
            if (typeof(T) == typeof(IDesAdvCsvImportierer))
            {
                return (T)DesAdvCsvImportierer();
            }
            if (typeof(T) == typeof(IDesAdvCsvKonverter))
            {
                return (T)DesAdvCsvKonverter();
            }
            if (typeof(T) == typeof(IDesAdvMapper))
            {
                return (T)DesAdvMapper();
            }
            if (typeof(T) == typeof(IDesAdvAbgleicher))
            {
                return (T)DesAdvAbgleicher();
            }
            if (typeof(T) == typeof(IDesAdvWandler))
            {
                return (T)DesAdvWandler();
            }
            if (typeof(T) == typeof(IDesAdvCsvVerarbeiter))
            {
                return (T)DesAdvCsvVerarbeiter();
            }
            if (typeof(T) == typeof(IDesAdvCsvEnvelope))
            {
                return (T)DesAdvCsvEnvelope();
            }
            if (typeof(T) == typeof(IDesAdvCsvHeader))
            {
                return (T)DesAdvCsvHeader();
            }
            if (typeof(T) == typeof(IDesAdvCsvPackage))
            {
                return (T)DesAdvCsvPackage();
            }
            if (typeof(T) == typeof(IDesAdvCsvLine))
            {
                return (T)DesAdvCsvLine();
            }
            if (typeof(T) == typeof(IDesAdvCsvControl))
            {
                return (T)DesAdvCsvControl();
            }
            if (typeof(T) == typeof(IDesAdvVervollstaendiger))
            {
                return (T)DesAdvVervollstaendiger();
            }
            if (typeof(T) == typeof(IDesAdvSchluesselVergeber))
            {
                return (T)DesAdvSchluesselVergeber();
            }
            if (typeof(T) == typeof(IDesAdvIlnAufloeser))
            {
                return (T)DesAdvIlnAufloeser();
            }
            // The message is only the requested type's name, e.g. Erzeuge<IDisposable>() throws
            // with "System.IDisposable".
            throw new NotSupportedException(typeof(T).ToString());
        }

        #endregion
    }
}
