/*
 * Stores all invoices of one file inside a single transaction opened from the session factory. The
 * head and position services are created fresh on each call through the factory delegates and
 * bound to the transaction's database access before use. For each invoice the head is saved first,
 * its key is copied into every position, and then the positions are saved as a list. Saving stops
 * at the first head error.
 */
using System;
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Edifact.Import.Invoic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Speichert die Rechnungen einer Datei in einer Transaktion: je Rechnung erst den Kopf
    /// (invk), dann die Positionen (invp) mit dem Schlüssel des Kopfes. Scheitert eine, wird
    /// nichts von der Datei gespeichert.
    /// </summary>
    public class InvoiceImplementation : IInvoiceService
    {
        private readonly IDbSessionFactory _SessionFactory;
        private readonly Func<IInvkService> _KopfService;
        private readonly Func<IInvpService> _PositionsService;

        public InvoiceImplementation() : this(new DbSessionFactory(), () => new InvkImplementation(), () => new InvpImplementation())
        {
        }

        public InvoiceImplementation(IDbSessionFactory sessionFactory, Func<IInvkService> kopfService, Func<IInvpService> positionsService)
        {
            _SessionFactory = sessionFactory;
            _KopfService = kopfService;
            _PositionsService = positionsService;
        }

        public FehlerObjekt Speichere(ServerParameter serverParameter, IList<Invoice> rechnungen)
        {
            return _SessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff =>
            {
                // New service instances are created for each call and initialised with the
                // transaction's dbZugriff, so all saves run in the same transaction.
                var kopfService = _KopfService();
                var positionsService = _PositionsService();
                kopfService.InitialisiereImplementation(dbZugriff);
                positionsService.InitialisiereImplementation(dbZugriff);

                var fehler = new FehlerObjekt();
                foreach (var rechnung in rechnungen)
                {
                    fehler.AddRange(kopfService.Speichere(serverParameter, rechnung.Kopf));
                    // fehler accumulates across invoices, so a position error from one invoice
                    // also ends the loop after the next head has been saved.
                    if (fehler.HatFehler())
                        return fehler;

                    // The head key is read after Speichere, so the save has to have set
                    // invk_key_invk on the head object.
                    foreach (var position in rechnung.Positionen)
                        position.invp_key_invk = rechnung.Kopf.invk_key_invk;
                    fehler.AddRange(positionsService.SpeichereListe(serverParameter, rechnung.Positionen));
                }
                return fehler;
            });
        }
    }
}
