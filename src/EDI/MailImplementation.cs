/*
 * Service for Mail records that relies on ImplementationenBasis for its general operations and
 * adds one query by processing type.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace Implementationen.EDI
{
    public class MailImplementation : ImplementationenBasis<Mail, IMailMapper>, IMailService
    {
        #region "Konstruktoren"

        /// <summary>
        /// The parameterless constructor supplies a default MailMapper; the others take a mapper
        /// and, optionally, a session factory.
        /// </summary>
        public MailImplementation() : base(new MailMapper())
        { }

        public MailImplementation(IMailMapper mapper) : base(mapper)
        { }

        public MailImplementation(IMailMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        { }

        #endregion

        #region "Öffentliche Methoden"

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<Mail> HoleAlleFuerVerarbeitungsart(ServerParameter serverParameter, byte verarbeitungsart)
        {
            // Builds a single equality criterion on mail_verarbeitungsart and lets the mapper
            // return the Mail records matching it.
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Datenfilter, Operator.Gleich, "mail_verarbeitungsart", verarbeitungsart);
            return Mapper.HoleAlleFuerFilter(serverParameter, filter);
        }

        #endregion
    }
}
