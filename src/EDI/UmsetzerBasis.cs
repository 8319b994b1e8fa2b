/*
 * Common base for converters of type T1. Properties are collected in order through Setze or Und,
 * and the derived class applies them to an element in In. Server parameters can be attached, and
 * setting them also picks the resource manager for their language.
 */
using System.Collections.Generic;
using ElvoNex;
using ElvoNex.Resourcen;

namespace Implementationen.EDI
{
    public abstract class UmsetzerBasis<T1> : IUmsetzer<T1>
    {
        #region Properties

        public abstract void In(T1 element);

        public GlobaleDefinitionen.ServerParameter ServerParameter
        {
            get { return _ServerParameter; }
            set
            {
                _ServerParameter = value;
                // A blank language falls back to the resource set 'D'; otherwise the language
                // value is passed through unchanged.
                if (string.IsNullOrWhiteSpace(_ServerParameter.Sprache))
                    _Resourcen = WinWaResourcenManager.ErstelleResourcenManager("D");
                else
                    _Resourcen = WinWaResourcenManager.ErstelleResourcenManager(_ServerParameter.Sprache);
            }
        }

        #endregion

        #region interne Variablen

        protected readonly IList<Umsetzungseigenschaft> _Eigenschaften = new List<Umsetzungseigenschaft>();
        protected IWinWaResourcenManager _Resourcen;

        #endregion

        #region Methoden

        public IUmsetzer<T1> Setze(Umsetzungseigenschaft eigenschaft)
        {
            _FuegeEigenschaftAn(eigenschaft);
            return this;
        }

        public IUmsetzer<T1> Und(Umsetzungseigenschaft eigenschaft)
        {
            _FuegeEigenschaftAn(eigenschaft);
            return this;
        }
        private GlobaleDefinitionen.ServerParameter _ServerParameter;

        #endregion

        #region Hilfsmethoden

        private void _FuegeEigenschaftAn(Umsetzungseigenschaft eigenschaft)
        {
            // Null properties are dropped silently, so a chain may include lookups that found
            // nothing without growing the list; duplicates are kept.
            if (eigenschaft == null) return;
            _Eigenschaften.Add(eigenschaft);
        }

        protected UmsetzerBasis()
        {
        }

        #endregion
    }
}
