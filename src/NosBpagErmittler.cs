/*
 * Loads the open disposition positions (Bpag) that match one stock entry. It filters on the four
 * key fields of that entry and on a delivery time window around today. The window starts
 * nose_bestand_tage_lieferverzug days before today, inclusive, and ends
 * nose_bestand_tage_bis_lieferung days after today, exclusive. With 3 and 10, it covers today−3 up
 * to just before today+10.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;


namespace Implementationen
{
	public class NosBpagErmittler : INosBpagErmittler
	{
		private readonly IBpagService _BpagImplementation;

		public NosBpagErmittler()
			: this(new BpagImplementation()) { }

		public NosBpagErmittler(IBpagService bpagImplementation)
		{
			// A null service is rejected at construction time, so the lookup method can rely on it
			// being set.
			_PruefeKonstruktorParamenter(bpagImplementation);
			_BpagImplementation = bpagImplementation;
		}

		private static void _PruefeKonstruktorParamenter(IBpagService bpagImplementation)
		{
			if (bpagImplementation == null)
			{
				throw new ArgumentNullException("bpagImplementation");
			}
		}

		public ObservableCollection<Bpag> EmittleNosRelevanteOffeneDispos(ServerParameter serverParameter, Abes abes, Nose nose)
		{
			_PruefeParameter(serverParameter, abes, nose);

			return _BpagImplementation.HoleAlleFuerFilter(serverParameter, _ErstelleFilterFuerBpag(abes, nose));
		}

		private void _PruefeParameter(ServerParameter serverParameter, Abes abes, Nose nose)
		{
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			if (abes == null)
			{
				throw new ArgumentNullException("abes");
			}
			if (nose == null)
			{
				throw new ArgumentNullException("nose");
			}
		}

		private IList<Filterkriterium> _ErstelleFilterFuerBpag(Abes abes, Nose nose)
		{
			// The delay in days is negated so that the window reaches into the past.
			var bestandRelevanterLieferverzugInTagen = DateTime.Today.AddDays((nose.nose_bestand_tage_lieferverzug * -1));
			var bestandRelevanteLieferungBisZuTagen = DateTime.Today.AddDays(nose.nose_bestand_tage_bis_lieferung);

			return new List<Filterkriterium>()
				{
					_ErstelleFilterMit("bpag_key_agru", abes.abes_key_agru, Operator.Gleich),
					_ErstelleFilterMit("bpag_key_aaus", abes.abes_key_aaus, Operator.Gleich),
					_ErstelleFilterMit("bpag_key_fili", abes.abes_key_fili, Operator.Gleich),
					_ErstelleFilterMit("bpag_pos_ref", abes.abes_pos_ref, Operator.Gleich),
					_ErstelleFilterMit("bpag_liefzeit", bestandRelevanterLieferverzugInTagen, Operator.GroesserGleich),
					_ErstelleFilterMit("bpag_liefzeit", bestandRelevanteLieferungBisZuTagen, Operator.KleinerAls)
				};
		}

		private Filterkriterium _ErstelleFilterMit(string tabellenfeld, object wert, string oper)
		{
			return new Filterkriterium()
			{
				Filtertyp = Filtertyp.Equal,
				Operator = oper,
				Tabellenfeld = tabellenfeld,
				Wert = wert
			};
		}
	}
}
