/*
 * Data service for form rows; all behaviour is inherited from ImplementationenBasis, and the
 * constructors only choose the mapper and session factory.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Formen (form).
    /// </summary>
    public class FormImplementation : ImplementationenBasis<Form, IDatenMapper<Form>>, IFormService
    {
        public FormImplementation() : base(new DatenMapper<Form>())
        {
        }

        public FormImplementation(IDatenMapper<Form> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
