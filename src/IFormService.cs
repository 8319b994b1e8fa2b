using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Formen (form).
    /// </summary>
    public interface IFormService : IImplementation<Form>
    {
    }
}
