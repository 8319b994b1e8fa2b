/*
 * Holds the four process-wide factory delegates. A getter that finds its delegate unset runs the
 * Initialisiere action and then returns whatever that action stored, which may still be null.
 */
using System;
using GlobaleDefinitionen;

namespace ElvoNex
{
    /// <summary>
    /// Die Fabriken des Prozesses. Das Programm setzt Initialisiere; beim ersten Zugriff auf eine
    /// noch nicht gesetzte Fabrik wird es ausgeführt.
    /// </summary>
    public static class Fabriken
    {
        private static Func<IFabrik> _BasisFabrik;
        private static Func<IFabrik> _EdiFabrik;
        private static Func<IFabrik> _ArtikelverwaltungFabrik;
        private static Func<IFabrik> _EdifactFabrik;

        public static Action Initialisiere { get; set; }

        public static Func<IFabrik> BasisFabrik
        {
            get { return _BasisFabrik ?? _Initialisiert(() => _BasisFabrik); }
            set { _BasisFabrik = value; }
        }

        public static Func<IFabrik> EdiFabrik
        {
            get { return _EdiFabrik ?? _Initialisiert(() => _EdiFabrik); }
            set { _EdiFabrik = value; }
        }

        public static Func<IFabrik> ArtikelverwaltungFabrik
        {
            get { return _ArtikelverwaltungFabrik ?? _Initialisiert(() => _ArtikelverwaltungFabrik); }
            set { _ArtikelverwaltungFabrik = value; }
        }

        public static Func<IFabrik> EdifactFabrik
        {
            get { return _EdifactFabrik ?? _Initialisiert(() => _EdifactFabrik); }
            set { _EdifactFabrik = value; }
        }

        /// <summary>
        /// The field is passed as a lambda so that it is read again after Initialisiere has run;
        /// reading it earlier would return the old null. While a field stays null, Initialisiere
        /// runs on every access. If no action is set, the getter returns null.
        /// </summary>
        private static Func<IFabrik> _Initialisiert(Func<Func<IFabrik>> fabrik)
        {
            Initialisiere?.Invoke();
            return fabrik();
        }
    }
}
