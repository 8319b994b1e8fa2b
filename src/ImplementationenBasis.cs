using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst über einem Mapper. Nach InitialisiereImplementation arbeitet er in der
    /// Transaktion des Aufrufers; sonst speichert er in einer eigenen Transaktion.
    /// </summary>
    public class ImplementationenBasis<T, TMapper> : IImplementation<T> where TMapper : IDatenMapper<T>
    {
        private readonly IDbSessionFactory _SessionFactory;

        protected TMapper Mapper { get; }

        protected IDbZugriff _DbZugriff;

        /// <summary>
        /// Eine neue Sitzung für eine eigene Transaktion.
        /// </summary>
        protected IDbSession DbSession => _SessionFactory.CreateSession();

        public ImplementationenBasis(TMapper mapper) : this(mapper, new DbSessionFactory())
        {
        }

        public ImplementationenBasis(TMapper mapper, IDbSessionFactory sessionFactory)
        {
            Mapper = mapper;
            _SessionFactory = sessionFactory;
        }

        public virtual void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
            Mapper.InitialisiereMapper(dbZugriff);
        }

        public virtual ObservableCollection<T> HoleAlle(ServerParameter parameter)
        {
            return Mapper.HoleAlle(parameter);
        }

        public virtual ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            return Mapper.HoleAlleFuerFilter(parameter, filterkriterien);
        }

        public virtual FehlerObjekt Speichere(ServerParameter parameter, T element)
        {
            return _FuehreInTransaktionAus(() => Mapper.Speichere(parameter, element));
        }

        public virtual FehlerObjekt SpeichereListe(ServerParameter parameter, IList<T> liste)
        {
            return _FuehreInTransaktionAus(() => Mapper.SpeichereListe(parameter, liste));
        }

        /// <summary>
        /// Ändert die Zeile, die der Filter findet, sonst fügt es das Element ein.
        /// </summary>
        public virtual FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, T element, IList<Filterkriterium> filterkriterien)
        {
            return _FuehreInTransaktionAus(() => Mapper.SpeichereOderAktualisiere(parameter, element, filterkriterien));
        }

        /// <summary>
        /// In der Transaktion des Aufrufers direkt, sonst in einer eigenen, für die der Mapper
        /// kurz auf deren Zugriff umgestellt wird.
        /// </summary>
        protected FehlerObjekt _FuehreInTransaktionAus(System.Func<FehlerObjekt> aktion)
        {
            if (_DbZugriff != null)
                return aktion();

            var eigenerZugriff = Mapper.DbZugriff;
            return _SessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff =>
            {
                Mapper.InitialisiereMapper(dbZugriff);
                try
                {
                    return aktion();
                }
                finally
                {
                    Mapper.InitialisiereMapper(eigenerZugriff);
                }
            });
        }
    }
}
