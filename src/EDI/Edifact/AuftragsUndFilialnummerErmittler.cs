/*
 * Splits an order number of the form order#branch into its two parts and turns the branch number
 * into a branch key. Initialisiere hands the database access to the branch service and must run
 * before any lookup. ErmittleAuftragsUndFilialnummer strips the splitting prefix, cuts at the
 * first '#' and parses the tail as the branch number. When that number is not zero, it builds a
 * filter and asks the branch service for exactly one match. Auftragsnummer and KeyFili hold the
 * result of the latest call.
 */
using System;
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class AuftragsUndFilialnummerErmittler : IAuftragsUndFilialnummerErmittler
    {
        /// <summary>
        /// Separator between order part and branch part, as in "4711#12".
        /// </summary>
        private const char _TrennzeichenFuerFilialNummer = '#';

        private readonly IFilterErstellerFuerAuftragsErmittler _FilterErsteller;
        private readonly IFiliService _FiliImplementation;
        private ServerParameter _ServerParameter;
        /// <summary>
        /// Parsed branch number of the current call; 0 means no branch was given or the tail could
        /// not be parsed.
        /// </summary>
        private int _FilialNr;

        /// <summary>
        /// Bestellnummer ohne Sonderzeichen
        /// </summary>
        public string Auftragsnummer { get; private set; }

        public int KeyFili { get; set; }

        public AuftragsUndFilialnummerErmittler()
            : this(new FilterErstellerFuerAuftragsErmittler(), new FiliImplementation())
        {
        }

        public AuftragsUndFilialnummerErmittler(IFilterErstellerFuerAuftragsErmittler filterErsteller, IFiliService filiImplementation)
        {
            _FilterErsteller = filterErsteller;
            _FiliImplementation = filiImplementation;
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _FiliImplementation.InitialisiereImplementation(dbZugriff);
        }

		/// <summary>
		/// Auftragsnummer wird in die Filialnummer und die gelesene Bestellnummer aufgetrennt.
		/// Format der Auftragssnummer: Bestellnummer#Filialnummer
		/// </summary>
		/// <param name="serverParameter">ServerParameter</param>
		/// <param name="auftragsnummer">gelesene Auftragsnummer</param>
        public void ErmittleAuftragsUndFilialnummer(ServerParameter serverParameter, string auftragsnummer)
        {
            // Null or blank input returns at once, so Auftragsnummer and KeyFili keep the values
            // of the previous call.
            if (string.IsNullOrWhiteSpace(auftragsnummer))
                return;

            _UebernehmeParameter(serverParameter, auftragsnummer);

	        var posDesTrennzeichenFuerFilialNummer = Auftragsnummer.IndexOf(_TrennzeichenFuerFilialNummer);

            // A '#' at position 0 is not taken as separator, so "#12" keeps its full text and ends
            // with KeyFili 0.
            if (posDesTrennzeichenFuerFilialNummer > 0)
            {
	            var istGetrennteZugewiesen = true;
                try
                {
                    // For "4711#12" the separator is at 4, so the tail starts at 5 with length 7 -
                    // 4 - 1 = 2, giving "12" and branch number 12. An empty or non-numeric tail
                    // such as "4711#" or "4711#ab" throws. The branch number then stays 0 and the
                    // order number keeps its '#' part.
                    _FilialNr = Convert.ToInt32(Auftragsnummer.Substring(posDesTrennzeichenFuerFilialNummer + 1, Auftragsnummer.Length - posDesTrennzeichenFuerFilialNummer - 1));
                }
                catch (Exception)
                {
                    istGetrennteZugewiesen = false;
                    _FilialNr = 0;
                }

                if (istGetrennteZugewiesen)
				{
					Auftragsnummer = Auftragsnummer.Substring(0 , posDesTrennzeichenFuerFilialNummer);
                }
            }

            // Zero, from a missing separator or a failed parse, clears KeyFili without a lookup. A
            // tail of "-3" is not zero and is still looked up.
            if (_FilialNr == 0)
            {
                KeyFili = 0;
                return;
            }

            _LiesFiliale();
        }

        private void _UebernehmeParameter(ServerParameter serverParameter, string auftragsnummer)
        {
            if (serverParameter is null)
                throw new ArgumentNullException(nameof(serverParameter));

            _ServerParameter = serverParameter;
            // The zero check below reads this field, so without the reset a branch number from the
            // previous call would survive.
            _FilialNr = 0;
            Auftragsnummer = _EntfernePraefixAusDerAuftragsNummer(auftragsnummer);
        }

        private string _EntfernePraefixAusDerAuftragsNummer(string auftragsnummer)
        {
            // Only a leading prefix is removed, and only once.
            if (auftragsnummer.StartsWith(Konstanten.PraefixAuftragssplitting))
            {
                auftragsnummer = auftragsnummer.Remove(0, Konstanten.PraefixAuftragssplitting.Length);
            }

            return auftragsnummer;
        }

        private void _LiesFiliale()
        {
            var filterKriterien = _FilterErsteller.ErstelleFilterFuerFili(_FilialNr); 
            var filialen = _FiliImplementation.HoleAlleFuerFilter(_ServerParameter, filterKriterien);
            _PruefeFiliErgebnisliste(filialen);

            // The check above leaves exactly one entry here.
            KeyFili = filialen[0].fili_key_fili;
        }

        private void _PruefeFiliErgebnisliste(IList<Fili> filialen)
        {
            // A null list or any count other than one aborts with an exception, and KeyFili then
            // keeps its previous value.
            if (filialen is null)
                throw new ArgumentNullException($@"Keine Filiale zu Filialnummer ""{_FilialNr}"" gefunden");

            if (filialen.Count != 1)
                throw new ArgumentException(
                    $@"Suchergebnis fuer Filiale (Filialnummer {_FilialNr}) nicht eindeutig. Erwartet 1, gefunden: {filialen.Count}");
        }
    }
}
