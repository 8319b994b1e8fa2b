/*
 * Saves a despatch advice within one database transaction. The header is saved first, so its key
 * dadk_key_dadk can be copied into each new position before all positions are saved as a list. The
 * header and position services are created fresh from their factories in every call and are bound
 * to the transaction's database access.
 */
using System;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Speichert eine Lieferavis (DESADV) in einer Transaktion: erst den Kopf (dadk), dann die Positionen (dadp),
    /// neue Positionen mit dem Schlüssel des Kopfes.
    /// </summary>
    public class DesAdvImplementation : IDesAdvService
    {
        private readonly IDbSessionFactory _SessionFactory;
        private readonly Func<IDadkService> _KopfService;
        private readonly Func<IDadpService> _PositionsService;

        public DesAdvImplementation() : this(new DbSessionFactory(), () => new DadkImplementation(), () => new DadpImplementation())
        {
        }

        public DesAdvImplementation(IDbSessionFactory sessionFactory, Func<IDadkService> kopfService, Func<IDadpService> positionsService)
        {
            _SessionFactory = sessionFactory;
            _KopfService = kopfService;
            _PositionsService = positionsService;
        }

        public FehlerObjekt Speichere(ServerParameter serverParameter, DespatchAdvice nachricht)
        {
            return _SessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff =>
            {
                var kopfService = _KopfService();
                var positionsService = _PositionsService();
                kopfService.InitialisiereImplementation(dbZugriff);
                positionsService.InitialisiereImplementation(dbZugriff);

                var fehler = kopfService.Speichere(serverParameter, nachricht.Kopf);
                // If the header has an error, no position is written and the header's error object
                // is returned.
                if (fehler.HatFehler())
                    return fehler;

                foreach (var position in nachricht.Positionen)
                {
                    // Only new positions get the header key; existing positions keep theirs. This
                    // step relies on dadk_key_dadk being set once the header is saved, which is
                    // why it comes after saving the header.
                    if (position.Status == ElementStatus.Neu)
                        position.dadp_key_dadk = nachricht.Kopf.dadk_key_dadk;
                }
                // The position errors are added to the header's error object, which is the result
                // of the whole call.
                fehler.AddRange(positionsService.SpeichereListe(serverParameter, nachricht.Positionen));
                return fehler;
            });
        }
    }
}
