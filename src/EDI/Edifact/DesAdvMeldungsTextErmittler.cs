/*
 * Supplies the DESADV part of the base class's status summary: it asks the Dadk service for a
 * count per dadk_status, limited to records edited on or after the start date.
 */
namespace Implementationen.EDI.Edifact
{
	using System.Collections.Generic;

	using ElvoNex.Implementationen.Edifact;

	using Implementationen;

	public class DesAdvMeldungsTextErmittler : MeldungsTextErmittlerBasis
	{
		private readonly IDadkService _DadkService;

		public DesAdvMeldungsTextErmittler()
			: this(new DadkImplementation())
		{
		}

		public DesAdvMeldungsTextErmittler(IDadkService dadkService)
		{
			_DadkService = dadkService;
		}
		protected override Dictionary<byte, int> _ErmittleDenAktuellenImportStatus()
		{
			// The filter comes from _ErzeugeAuswertungsfilter, and the ordering clause is passed
			// to the service as a plain string.
			return _DadkService.ErmittleDesAdvStatus(_ServerParameter, _ErzeugeAuswertungsfilter(), " ORDER BY dadk_status");
		}

		protected override List<GlobaleDefinitionen.Filterkriterium> _ErzeugeAuswertungsfilter()
		{
			return new List<GlobaleDefinitionen.Filterkriterium>
			{
				_ErstelleFilterkriteriumFuer(GlobaleDefinitionen.Operator.GroesserGleich, nameof(GlobaleDefinitionen.Dadk.dadk_editdat), _Startdatum),
			};
		}
	}
}
