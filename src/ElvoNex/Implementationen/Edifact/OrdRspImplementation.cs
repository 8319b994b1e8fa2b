/*
 * Stores one order response inside a single transaction: the head first, then all of its positions
 * as one list. The head and position services are created fresh through the delegates on each call
 * and bound to the transaction's database access. Only positions marked as new receive the head's
 * key; the others keep the key they already have.
 */
using System;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Edifact.Import.OrdRsp;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Speichert eine Auftragsbestätigung (ORDRSP) in einer Transaktion: erst den Kopf (ordk), dann die Positionen (ordp),
    /// neue Positionen mit dem Schlüssel des Kopfes.
    /// </summary>
    public class OrdRspImplementation : IOrdRspService
    {
        private readonly IDbSessionFactory _SessionFactory;
        private readonly Func<IOrdkService> _KopfService;
        private readonly Func<IOrdpService> _PositionsService;

        public OrdRspImplementation() : this(new DbSessionFactory(), () => new OrdkImplementation(), () => new OrdpImplementation())
        {
        }

        public OrdRspImplementation(IDbSessionFactory sessionFactory, Func<IOrdkService> kopfService, Func<IOrdpService> positionsService)
        {
            _SessionFactory = sessionFactory;
            _KopfService = kopfService;
            _PositionsService = positionsService;
        }

        public FehlerObjekt Speichere(ServerParameter serverParameter, OrderResponse nachricht)
        {
            return _SessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff =>
            {
                var kopfService = _KopfService();
                var positionsService = _PositionsService();
                kopfService.InitialisiereImplementation(dbZugriff);
                positionsService.InitialisiereImplementation(dbZugriff);

                // A head error returns before any position is touched.
                var fehler = kopfService.Speichere(serverParameter, nachricht.Kopf);
                if (fehler.HatFehler())
                    return fehler;

                foreach (var position in nachricht.Positionen)
                {
                    // Only new positions are linked to this head here; changed positions already
                    // point to their head.
                    if (position.Status == ElementStatus.Neu)
                        position.ordp_key_ordk = nachricht.Kopf.ordk_key_ordk;
                }
                fehler.AddRange(positionsService.SpeichereListe(serverParameter, nachricht.Positionen));
                return fehler;
            });
        }
    }
}
