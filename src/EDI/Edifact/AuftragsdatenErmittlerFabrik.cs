/*
 * Creates order-data resolvers on request: a plain or a DesAdv variant, each in a normal or a
 * splitting form chosen by a Boolean parameter.
 */
namespace Implementationen.EDI.Edifact
{
    using System;

    public class AuftragsdatenErmittlerFabrik : GlobaleDefinitionen.IFabrik
    {
        public T Erzeuge<T>() where T : class
        {
            // Creating without a parameter is not supported and always throws.
            throw new NotImplementedException();
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            if (typeof(T) == typeof(IAuftragsdatenErmittler) || typeof(T) == typeof(IDesAdvAuftragsdatenErmittler))
            {
                return this._ErzeugeAuftragsdatenErmittler<T>(parameter);
            }

            // Any other requested type yields null.
            return null;
        }

        private T _ErzeugeAuftragsdatenErmittler<T>(object parameter) where T : class
        {
            // Only a boxed true selects splitting; null, false or any non-Boolean value gives the
            // normal variant.
            var isSplittingOrder = parameter is Boolean && (Boolean)parameter;

            if (isSplittingOrder)
            {
                if (typeof(T) != typeof(IDesAdvAuftragsdatenErmittler))
                {
                    return new AuftragsdatenErmittlerSplitting() as T;
                }

                return new DesAdvAuftragsdatenErmittlerSplitting() as T;
            }

            if (typeof(T) != typeof(IDesAdvAuftragsdatenErmittler))
            {
                return new AuftragsdatenErmittler() as T;
            }

            return new DesAdvAuftragsdatenErmittler() as T;
        }
    }
}
