/*
 * Computes a cutoff date: today minus the day count read from the option
 * _OptionDesAdvImportVerfallInTagen, or minus 10 days when that value is zero or negative.
 * Verfallsdatum holds the result and keeps its default value until ErmittleVerfallsdatum has run.
 */
namespace Implementationen.EDI.Edifact
{
	using System;

	using GlobaleDefinitionen;

	using Implementationen;

	public class ImportVerfallsdatumErmittler : IImportVerfallsdatumErmittler
	{
		private readonly IOptiService _OptiService;
		private const int _StandardImportVerfallInTagen = 10;
		private const int _OptionDesAdvImportVerfallInTagen = 3207;

		/// <summary>
		/// Gets the Property auf das verfallsdatum.
		/// </summary>
		/// <value>The Verfallsdatum.</value>
		public DateTime Verfallsdatum { get; private set; }

		public ImportVerfallsdatumErmittler()
			: this(new OptiImplementation())
		{
		}

		public ImportVerfallsdatumErmittler(IOptiService optiService)
		{
			_OptiService = optiService;
		}

		public void ErmittleVerfallsdatum(ServerParameter serverParameter)
		{
			var importVerfallInTagen = _OptiService.HoleIntWert(serverParameter, _OptionDesAdvImportVerfallInTagen);
			if (importVerfallInTagen <= 0)
				importVerfallInTagen = _StandardImportVerfallInTagen;
			// For example, a value of 3 gives today minus three days at 00:00.
			Verfallsdatum = DatumsBereitsteller.Jetzt().Date.AddDays(-1 * importVerfallInTagen);
		}
	}
}
