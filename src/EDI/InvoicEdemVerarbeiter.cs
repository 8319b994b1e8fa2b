/*
 * Reuses the FTP download flow of EdemVerarbeiter for INVOIC files, replacing only how the Edem
 * records are selected and which subfolder receives them.
 */
namespace Implementationen.EDI
{
	using System.Collections.Generic;

	using ElvoNex.FTP;
	using ElvoNex.Implementationen.Edifact.Import;
	using ElvoNex.Resourcen;
	using Implementationen.EDI.Edifact;
	using GlobaleDefinitionen;

	public class InvoicEdemVerarbeiter : EdemVerarbeiter
	{
		/// <summary>
		/// Gets an INVOIC-specific FTP client from the factory; the other dependencies come from
		/// the base class defaults.
		/// </summary>
		public InvoicEdemVerarbeiter() : base(
			EdiFabrik.ErzeugeStatisch<IInvoicFtpClient>())
		{}

		public InvoicEdemVerarbeiter(
			IEdifactPathProvider edifactPathProvider,
			IEdemService edemImplementation,
			IFtpClient ftpClient,
			IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
			: base(edifactPathProvider, edemImplementation, ftpClient, verzeichnisBasisOperationen)
		{}

		protected override void _ErstelleListeAllerDownloads()
		{
			// Selects the records whose edem_format equals the upper-cased task name, "GETINVOIC".
			var kriterien = Filterkriterium.FilterkriterienFuer<Edem>(Filtertyp.und, Operator.Gleich, e => e.edem_format, Tasks.GetInvoic.ToString().ToUpper());
			_Edems = _EdemImplementation.HoleAlleFuerFilter(_ServerParameter, kriterien as IList<Filterkriterium>);
			if (_Edems == null || _Edems.Count == 0)
			{
				_FehlerObjekt.Add(StaticsResourcen.Resourcen["EsKonntenKeineDatenFuerEinenInvoiceDownloadErmitteltWerden"]);
			}
		}

		protected override void _StellePfadeEin()
		{
			_TransferPfad = _EdifactPathProvider.ErmittleTransferPfad(_ServerParameter);
			if (_Task == Tasks.GetInvoic)
			{
				_Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerInvoic();
				return;
			}
			// Only GetInvoic is accepted; any other task throws.
			throw new System.NotImplementedException($"Task Unbekannt: {_Task}");
		}
	}
}
