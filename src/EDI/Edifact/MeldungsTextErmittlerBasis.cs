/*
 * Builds a German summary text from per-status counts supplied by a subclass. ErmittleMeldungsText
 * first stores the start date and server parameters in fields, because the subclass's query and
 * filter read them; it then appends one line each for open, failed and imported counts, in that
 * fixed order. Statuses missing from the dictionary produce no line.
 */
namespace Implementationen.EDI.Edifact
{
	using System;
	using System.Collections.Generic;

	using GlobaleDefinitionen;

	public abstract class MeldungsTextErmittlerBasis : IMeldungsTextErmittler
	{
		internal DateTime _Startdatum;
		protected ServerParameter _ServerParameter;

		public string ErmittleMeldungsText(ServerParameter serverParameter, DateTime startDatum)
		{
			_Startdatum = startDatum;
			_PruefeUndSpeichereServerParameter(serverParameter);
			string meldungsText = string.Empty;
			var meldungsJeStatus = _ErmittleDenAktuellenImportStatus();

			// A null or empty result returns a fixed "nothing processed" sentence instead of an
			// empty string.
			if (meldungsJeStatus == null || meldungsJeStatus.Count == 0)
			{
				return "Es wurden keine Aufträge verarbeitet.";
			}

			int anzahl;
			// Counts for any other status values are ignored.
			if (meldungsJeStatus.TryGetValue((byte)DesAdvAbgleichStatus.Unbearbeitet, out anzahl))
			{
				meldungsText += _ErmittleTextFuerOffenenAuftrag(anzahl);
			}

			if (meldungsJeStatus.TryGetValue((byte)DesAdvAbgleichStatus.Error, out anzahl))
			{
				meldungsText += _ErmittleTextFuerFehlerhaftenAuftrag(anzahl);
			}

			if (meldungsJeStatus.TryGetValue((byte)DesAdvAbgleichStatus.ImportStatus, out anzahl))
			{
				meldungsText += _ErmittleTextFuerVerarbeitetenAuftrag(anzahl);
			}

			return meldungsText;
		}

		private void _PruefeUndSpeichereServerParameter(ServerParameter serverParameter)
		{
			if (serverParameter == null)
				throw new ArgumentNullException(nameof(serverParameter));

			_ServerParameter = serverParameter;
		}

		private string _ErmittleTextFuerOffenenAuftrag(int anzahl)
		{
			string meldungsText;

			// A count of 1 gets the singular sentence; every other value, including 0, gets the
			// plural form with the number, e.g. 3 yields "3 Aufträge wurden nicht verarbeitet.".
			switch (anzahl)
			{
				case 1:
					meldungsText = "Ein Auftrag wurde nicht verarbeitet.\r\n";
					break;
				default:
					meldungsText = $"{anzahl} Aufträge wurden nicht verarbeitet.\r\n";
					break;
			}

			return meldungsText;
		}

		private string _ErmittleTextFuerFehlerhaftenAuftrag(int anzahl)
		{
			string meldungsText;

			switch (anzahl)
			{
				case 1:
					meldungsText = "Ein Auftrag konnte nicht verarbeitet werden.\r\n";
					break;
				default:
					meldungsText = $"{anzahl} Aufträge konnten nicht verarbeitet werden.\r\n";
					break;
			}

			return meldungsText;
		}

		private string _ErmittleTextFuerVerarbeitetenAuftrag(int anzahl)
		{
			string meldungsText;

			switch (anzahl)
			{
				case 1:
					meldungsText = "Ein Auftrag wurde verarbeitet.\r\n";
					break;
				default:
					meldungsText = $"{anzahl} Aufträge wurden verarbeitet.\r\n";
					break;
			}

			return meldungsText;
		}

		/// <summary>
		/// Subclasses return a count keyed by status byte; null is allowed.
		/// </summary>
		protected abstract Dictionary<byte, int> _ErmittleDenAktuellenImportStatus();

		/// <summary>
		/// Builds a single AND-combined condition on one field.
		/// </summary>
		protected Filterkriterium _ErstelleFilterkriteriumFuer(string op, string feldname, object wert)
		{
			return new Filterkriterium
			{
				Filtertyp = Filtertyp.und,
				Operator = op,
				Tabellenfeld = feldname,
				Wert = wert
			};
		}

		protected abstract List<Filterkriterium> _ErzeugeAuswertungsfilter();
	}
}
