/*
 * Builds AuftragsAbgleicher objects from an Auftragsdaten parameter and hands them the database
 * access stored earlier by InitialisiereFabrik. The parameterless Erzeuge always throws
 * NotSupportedException. The parameterised Erzeuge returns null when the parameter is not
 * Auftragsdaten. InitialisiereFabrik has to be called first for the created object to receive
 * database access.
 */
using System;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class AuftragsAbgleicherFabrik : IAuftragsAbgleicherFabrik, IFabrik
    {
        protected IDbZugriff _DbZugriff;

        public T Erzeuge<T>() where T : class
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The result is null for a null or non-Auftragsdaten parameter, and also when T is not a
        /// type an AuftragsAbgleicher converts to.
        /// </summary>
        public T Erzeuge<T>(object parameter) where T : class
        {
            T result = null;

            var auftragsdaten = parameter as Auftragsdaten;
            if (auftragsdaten != null)
            {
                result = _ErstelleAuftragsAbgleicherFuer<T>(auftragsdaten);
            }

            return result;
        }

        public void InitialisiereFabrik(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        private T _ErstelleAuftragsAbgleicherFuer<T>(Auftragsdaten auftragsdaten) where T : class
        {
            AuftragsAbgleicher zuGebrauchendesObjekt = auftragsdaten.IstAuftragsSplitting ? new AuftragsAbgleicher() : new AuftragsAbgleicher();

            // Without a prior InitialisiereFabrik call, the object is returned without calling
            // Initialisiere.
            if (_DbZugriff != null)
            {
                zuGebrauchendesObjekt.Initialisiere(_DbZugriff);
            }

            return zuGebrauchendesObjekt as T;
        }
    }
}
