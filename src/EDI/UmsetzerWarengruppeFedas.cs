/*
 * Looks up the product group for a FEDAS code through the FEDAS group service.
 * WandleFedasInWarengruppeFuer checks the server parameter and then stores both the code and the
 * service's answer, so callers read Fedas and Warengruppe after the call. Both properties start
 * empty until the first conversion.
 */
using System;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.EDI.Artikelimport;

namespace Implementationen.EDI
{
    public class UmsetzerWarengruppeFedas : IUmsetzerWarengruppeFedas
    {
        private readonly IFwgrService _FwgrService;

        public string Warengruppe { get; set; }
        public string Fedas { get; set; }

        public UmsetzerWarengruppeFedas() : this(new FwgrImplementation())
        {
        }

        public UmsetzerWarengruppeFedas(IFwgrService fwgrService)
        {
            _FwgrService = fwgrService;
            // The properties start empty, so a read before any conversion returns an empty string
            // rather than null.
            Warengruppe = string.Empty;
            Fedas = string.Empty;
        }

        public void WandleFedasInWarengruppeFuer(ServerParameter serverParameter, string fedas)
        {
            _PruefeParameter(serverParameter);
            _Wandle(serverParameter, fedas);
        }

        private void _Wandle(ServerParameter serverParameter, string fedas)
        {
            Fedas = fedas;
            // Warengruppe is overwritten on every call with whatever the service returns for this
            // code, including an empty code.
            Warengruppe = _FwgrService.ErmittleWarengruppeFuer(serverParameter,fedas);
        }

        private void _PruefeParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
                throw new System.ArgumentNullException("serverParameter");
        }

    }
}
