/*
 * Downloads EDI files from an FTP server for each Edem record returned by the Edem service, into
 * one directory per record below a transfer path. RufeDateienVonFtpServerAb runs the steps in a
 * fixed order: store the parameters, reset the error object, pick the subfolder for the task,
 * fetch the Edem list, then download each entry. The steps pass data through protected fields
 * rather than arguments, so each step relies on the fields set by earlier ones, and an instance
 * holds the state of one run at a time. _ErstelleListeAllerDownloads and _StellePfadeEin are
 * virtual, so subclasses can choose other records and folders.
 */
namespace Implementationen.EDI.Edifact
{
	using System;
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.ServiceModel.Activation;

	using ElvoNex.Implementationen.Edifact.Import;
	using ElvoNex.Resourcen;
	using GlobaleDefinitionen;
	using GlobaleDefinitionen.Edi;
	using System.Linq.Expressions;
	using System.Collections.ObjectModel;
	using System.Globalization;

	using ElvoNex;
	using ElvoNex.FTP;

	using Implementationen;

	[ServiceBehavior(IncludeExceptionDetailInFaults = false)]
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class EdemVerarbeiter : IEdemVerarbeiter
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="EdemVerarbeiter"/> Klasse.
		/// Der Standard-Konstruktor
		/// </summary>
		public EdemVerarbeiter()
			: this(
			new EdifactPathProvider(),
			new EdemImplementation(),
			EdiFabrik.ErzeugeStatisch<IFtpClient>(),
			Fabriken.BasisFabrik().Erzeuge<IVerzeichnisBasisOperationen>())
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="EdemVerarbeiter"/> Klasse.
		/// Konstruktoren mit Übergabe des FTP-Clientes
		/// </summary>
		/// <param name="ftpClient">The FTP client.</param>
		public EdemVerarbeiter(IFtpClient ftpClient) : this(
			new EdifactPathProvider(),
			new EdemImplementation(),
			ftpClient,
			Fabriken.BasisFabrik().Erzeuge<IVerzeichnisBasisOperationen>())
		{
		}

		/// <summary>
		/// Only stores the given dependencies; none of them is checked for null here.
		/// </summary>
		public EdemVerarbeiter(
			IEdifactPathProvider edifactPathProvider,
			IEdemService edemImplementation,
			IFtpClient ftpClient, IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
		{
			_EdemImplementation = edemImplementation;
			_EdifactPathProvider = edifactPathProvider;
			_FtpClient = ftpClient;
			_VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
		}

		#region Verarbeiten

		/// <summary>
		/// Ruft Dateien von FTP Server ab.
		/// </summary>
		/// <param name="serverParameter">Serverparameter.</param>
		/// <param name="task">Task.</param>
		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public FehlerObjekt RufeDateienVonFtpServerAb(ServerParameter serverParameter, Tasks task)
		{
			// A null serverParameter throws ArgumentNullException before any field is changed.
			_PruefeParameter(serverParameter, task);
			// An unsupported task throws NotImplementedException from _StellePfadeEin, after the
			// error object has already been reset.
			_BereiteDownloadsVor();
			_FuehreDownloadsDurch();
			// Download failures are collected rather than thrown, so the caller has to inspect the
			// returned object; an empty Edem list yields one message entry and no downloads.
			return _FehlerObjekt;
		}

		private void _PruefeParameter(ServerParameter serverParameter, Tasks task)
		{
			if (serverParameter == null)
				throw new ArgumentNullException(nameof(serverParameter));

			_ServerParameter = serverParameter;
			_Task = task;
		}

		private void _BereiteDownloadsVor()
		{
			// Must come first, because _ErstelleListeAllerDownloads adds to this object when no
			// records are found.
			_InitialisiereFehlerObjekt();
			_StellePfadeEin();
			_ErstelleListeAllerDownloads();
		}

		private void _FuehreDownloadsDurch()
		{
			// Null when the service returned nothing; the missing-data message has already been
			// recorded.
			if (_Edems == null)
				return;

			foreach (var edem in _Edems)
			{
				_FuehreDownloadDurchFuer(edem);
			}
		}

		private void _FuehreDownloadDurchFuer(Edem edem)
		{
			// _DownloadPfad is rebuilt for each entry, so the download must follow this call
			// directly.
			_ErmittleUndErstelleDownloadPfad(edem.edem_edem);
			_LadeAlleEdiDateienHerunter(edem.edem_edem);
		}

		protected virtual void _ErstelleListeAllerDownloads()
		{
			_Edems = _EdemImplementation.ErmittleFtpDatenFuerDcc(_ServerParameter);
			if (_Edems == null || _Edems.Count == 0)
			{
				_FehlerObjekt.Add(StaticsResourcen.Resourcen["EsKonntenKeineDatenFuerEinenDccDownloadErmitteltWerden"]);
			}
		}

		protected virtual void _StellePfadeEin()
		{
			_TransferPfad = _EdifactPathProvider.ErmittleTransferPfad(_ServerParameter);
			// GetDesadv and GetDesadvAuftraege share the DESADV subfolder, and the two ORDRSP
			// tasks share the ORDRSP subfolder.
			if (_Task == Tasks.GetDesadv || _Task == Tasks.GetDesadvAuftraege)
			{
				_Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerDesAdv();
				return;
			}

			if (_Task == Tasks.GetOrdrsp || _Task == Tasks.GetOrdrspAuftraege)
			{
				_Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerOrdRsp();
				return;
			}
			throw new NotImplementedException($"Task Unbekannt: {_Task}");
		}

		private void _LadeAlleEdiDateienHerunter(decimal edemEdem)
		{
			LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"Download ({edemEdem}): {_DownloadPfad}", _ServerParameter.UserId, "IPOS", null);
			// The task name is handed to the FTP client as text, for example "GetDesadv".
			var download = _FtpClient.Download(edemEdem, _DownloadPfad, _ServerParameter, _Task.ToString());
			if (!download.HatFehler())
				return;

			LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"Fehler beim Download: {download}", _ServerParameter.UserId, "IPOS", null);
			// The failure is logged and appended, and the loop carries on with the next entry.
			_FehlerObjekt.AddRange(download);
		}

		private void _InitialisiereFehlerObjekt()
		{
			_FehlerObjekt = new FehlerObjekt();
		}

		private void _ErmittleUndErstelleDownloadPfad(decimal edemEdem)
		{
			// The invariant culture keeps the key's decimal separator a dot regardless of the
			// server's regional settings.
			var subDir = _EdifactPathProvider.ErmittleUnterVerzeichnisFuerEdemEdem(edemEdem.ToString(CultureInfo.InvariantCulture));
			// The path is the transfer path, then the per-record subdirectory, then the task
			// subfolder, and is passed to PruefeUndErstelleVerzeichnisse before the download.
			_DownloadPfad = _VerzeichnisBasisOperationen.Combine(_TransferPfad, subDir);
			_DownloadPfad = _VerzeichnisBasisOperationen.Combine(_DownloadPfad, _Ordner);
			_VerzeichnisBasisOperationen.PruefeUndErstelleVerzeichnisse(_DownloadPfad);
		}


		#endregion
		#region Properties

		protected readonly IEdifactPathProvider _EdifactPathProvider;
		protected readonly IEdemService _EdemImplementation;
		protected readonly IFtpClient _FtpClient;
		protected readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
		protected FehlerObjekt _FehlerObjekt;
		protected string _DownloadPfad;
		protected ServerParameter _ServerParameter;
		protected string _TransferPfad;
		protected string _Ordner;
		protected ObservableCollection<Edem> _Edems;
		protected Tasks _Task;

		#endregion

	}
}
