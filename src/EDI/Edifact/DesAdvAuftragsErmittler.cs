/*
 * Specialises the order lookup for DesAdv messages: it asks the factory for the DesAdv variant of
 * the order data lookup and takes the customer order number from a matching DesAdv position.
 */
using GlobaleDefinitionen;
using System.Linq;
using ElvoNex.Implementationen.Edifact;
using ElvoNex.Implementationen.Edifact.Import;

namespace Implementationen.EDI.Edifact
{
    public class DesAdvAuftragsErmittler : AuftragsErmittler, IDesAdvAuftragsErmittler
    {
        private readonly IDadpService _DadpService;

        public DesAdvAuftragsErmittler() : this(new LeinImplementation(), new LiefImplementation(),
                                                new AuftragsdatenErmittlerFabrik(), new LegoAuftragsnummerWandler(), new ElvoNex.Implementationen.Edifact.DadpImplementation())
        {}
        public DesAdvAuftragsErmittler(ILeinService leinService, ILiefService liefService,
                                       IFabrik fabrik, ILegoAuftragsnummerWandler legoAuftragsnummerWandler,
                                       IDadpService dadpService) : base(leinService, liefService, fabrik, legoAuftragsnummerWandler)
        {
            _DadpService = dadpService;
        }

        protected override IAuftragsdatenErmittler _ErstelleAuftragsdatenErmittler(bool splitting)
        {
            return _AuftragsdatenErmittlerFabrik.Erzeuge<IDesAdvAuftragsdatenErmittler>(splitting);
        }

        /// <summary>
        /// Fetches entries for the header key, with null treated as 0, and returns the customer
        /// order number of the entry whose key equals keyDadp. A null keyDadp, no entries or no
        /// match fall back to the given number. Example: keyDadp 7 with entries 5 and 7 gives entry
        /// 7's number.
        /// </summary>
        protected override string _ErmittleAuftragsnummerAusAuftragsdaten(ServerParameter serverParameter, string auftragsnummer, int? keyDadk, int? keyDadp)
        {
            var dadpResult = _DadpService.HoleAuftragsnummerFuerDesAdv(serverParameter, keyDadk ?? 0);

            if (dadpResult == null || !dadpResult.Any())
            {
                return auftragsnummer;
            }
            var dadp = dadpResult.FirstOrDefault(a => a.dadp_key_dadp == keyDadp && keyDadp != null);
            if (dadp != null)
            {
                return dadp.dadp_auftragsnummer_kunde;
            }
            return auftragsnummer;
        }
    }
}
