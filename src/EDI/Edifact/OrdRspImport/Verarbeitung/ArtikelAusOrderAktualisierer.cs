/*
 * Updates article prices for the bookings of an order and, when option 579 is on, also the NOS
 * quantities. Aktualisiere checks the inputs, stores them in fields and reads the option once. It
 * then processes each booking on its own through a new database session, where both updaters are
 * first bound to that session's access object. Price updates come before quantity updates, and the
 * run stops at the first booking that yields errors.
 */
namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
	using System;
	using System.Collections.Generic;

	using GlobaleDefinitionen;
	using ElvoNex.Datenzugriff;

	public class ArtikelAusOrderAktualisierer : IArtikelAusOrderAktualisierer
	{
		private static IDbSessionFactory _DbSessionFactory;

		private readonly IArtikelpreisAktualisierer _ArtikelpreisAktualisierer;

		private readonly INosMengenAktualisierer _NosMengenAktualisierer;

		private readonly IOptiService _OptiService;

		/// <summary>
		/// Each call creates a new session from the factory, so every booking in the loop gets its
		/// own session.
		/// </summary>
		private readonly Func<IDbSession> _DbSession = () => _DbSessionFactory.CreateSession();

		private FehlerObjekt _Fehler;

		private ServerParameter _Parameter;
		private Ordk _Kopf;
		private IList<IBuchung> _Buchungen;
		private Auftragsdaten _Auftragsdaten;
		private IList<Bestellkonditionen> _Konditionen;
		protected bool? _MinMaxMengenAutomatischAnlegen;

		public ArtikelAusOrderAktualisierer() : this(new DbSessionFactory(), new ArtikelpreisAktualisierer(),
			new NosMengenAktualisierer(), new OptiImplementation())
		{}

		public ArtikelAusOrderAktualisierer(IDbSessionFactory factory, IArtikelpreisAktualisierer artikelpreisAktualisierer,
			INosMengenAktualisierer nosMengenAktualisierer, IOptiService optiService)
		{
			_DbSessionFactory = factory;
			_ArtikelpreisAktualisierer = artikelpreisAktualisierer;
			_NosMengenAktualisierer = nosMengenAktualisierer;
			_OptiService = optiService;
		}

		public FehlerObjekt Aktualisiere(ServerParameter parameter, Ordk kopf,
			IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, IList<Bestellkonditionen> konditionen)
		{
			// Must come first: it fills the fields that the later steps read and creates _Fehler.
			_PruefeParameter(parameter, kopf, buchungen, auftragsdaten, konditionen);
			_ErmittleMinMaxMengenAutomatischAnlegen(parameter);

			return _FuehreAktualisierungenDurch();
		}

		/// <summary>   Prüfe die Parameter. </summary>
		/// <param name="parameter">     Die Parameter. </param>
		/// <param name="kopf">          Der Kopf. </param>
		/// <param name="buchungen">     Die buchungen. </param>
		/// <param name="auftragsdaten"> Auftragsdaten.</param>
		/// <param name="konditionen">   Die konditionen. </param>
		/// <exception cref="ArgumentNullException"> Wenn Parameter, Kopf, Buchungen oder Auftragsdaten fehlen.</exception>
		private void _PruefeParameter(ServerParameter parameter, Ordk kopf,
			IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, IList<Bestellkonditionen> konditionen)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}
			if (kopf == null)
			{
				throw new ArgumentNullException("kopf");
			}
			if (buchungen == null)
			{
				throw new ArgumentNullException("buchungen");
			}
			if (auftragsdaten == null)
			{
				throw new ArgumentNullException("auftragsdaten");
			}

			_Parameter = parameter;
			_Kopf = kopf;
			_Buchungen = buchungen;
			_Auftragsdaten = auftragsdaten;
			// konditionen is not checked and may be null; it is passed on to the price updater
			// unchanged.
			_Konditionen = konditionen;

			// A fresh error object is created per call, so errors from an earlier call are not
			// reported again.
			_Fehler = new FehlerObjekt();
		}

		/// <summary>   Führe Aktualsierungen durch. </summary>
		/// <returns>   Ein FehlerObjekt. </returns>
		private FehlerObjekt _FuehreAktualisierungenDurch()
		{
			foreach (var buchung in _Buchungen)
			{
				// Each booking is wrapped in its own one-element list, so the updaters always see
				// a single booking per session.
				_Fehler.AddRange(_DbSession().FuehreInTransaktionAus(dbZugriff => _AktualisiereArtikel(dbZugriff, new List<IBuchung> { buchung })));
				if (_Fehler.HatFehler())
				{
					// Once one booking has failed, the remaining bookings are not processed.
					return _Fehler;
				}
			}

			return _Fehler;
		}

		/// <summary>   Aktualisiere den Artikel. </summary>
		/// <param name="dbZugriff"> Die database zugriff. </param>
		/// <param name="buchungen"> Die Buchungen.</param>
		protected FehlerObjekt _AktualisiereArtikel(IDbZugriff dbZugriff, IList<IBuchung> buchungen)
		{
			// Both updaters are bound again to the current dbZugriff for every booking, because
			// each booking has a new session.
			_InitialisiereArtikelAusOrderAktualisierer(_Parameter, dbZugriff);
			_AktualisiereArtikelPreise(_Parameter, buchungen);
			if (_Fehler.HatFehler())
			{
				return _Fehler;
			}
			// The NOS quantities are updated only when the price update left no errors and the
			// option is on.
			if (_SollenMinMaxMengenAutomatischAngelegtWerden())
			{
				_AktualisiereNosMengen(_Parameter, buchungen);
			}

			return _Fehler;
		}

		private void _InitialisiereArtikelAusOrderAktualisierer(ServerParameter parameter, IDbZugriff dbZugriff)
		{
			_ArtikelpreisAktualisierer.InitialisiereArtikelpreisAktualisierer(parameter, dbZugriff);
			_NosMengenAktualisierer.InitialisiereNosMengenAktualisierer(dbZugriff);
		}

		private void _AktualisiereArtikelPreise(ServerParameter parameter, IList<IBuchung> buchungen)
		{
			// The updater's result replaces _Fehler instead of being added to it.
			_Fehler = _ArtikelpreisAktualisierer.AktualisierePreise(parameter, buchungen, _Auftragsdaten, _Konditionen);
		}

		private void _AktualisiereNosMengen(ServerParameter parameter, IList<IBuchung> buchungen)
		{
			_Fehler = _NosMengenAktualisierer.Aktualisiere(parameter, buchungen, _Auftragsdaten, _Kopf);
		}

		private void _ErmittleMinMaxMengenAutomatischAnlegen(ServerParameter serverParameter)
		{
			// Read only once per instance: later calls reuse the cached value, and a value that is
			// already set skips the lookup. False is passed as the default.
			if (!_MinMaxMengenAutomatischAnlegen.HasValue)
			{
				_MinMaxMengenAutomatischAnlegen = _OptiService.HoleBoolWertMitDefault(serverParameter, 579, false);
			}
		}

		private bool _SollenMinMaxMengenAutomatischAngelegtWerden()
		{
			// An unset value counts as false.
			return _MinMaxMengenAutomatischAnlegen.HasValue && (bool)_MinMaxMengenAutomatischAnlegen;
		}
	}
}
