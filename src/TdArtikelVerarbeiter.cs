/*
 * Fills a single TdArtikel from name and value text pairs. The constructor creates the article and
 * resets it to defaults. Each Verarbeite call matches an upper-case field name and converts the
 * text into the matching property, and SetzeZurueck clears the same instance for the next record.
 * Text is stored as given with null turned into empty, bool and short fields fall back to defaults
 * when parsing fails, and unknown names are only logged.
 */
namespace Implementationen
{
    using ElvoNex;

    public class TdArtikelVerarbeiter : ITdArtikelVerarbeiter
    {
        #region Konstanten

        /// <summary>
        /// Fallbacks for unparseable bool values; they equal what TdArtikel.SetzeZurueck sets, so a
        /// bad value leaves the field as it is after a reset.
        /// </summary>
        private const bool _AtMwstVkDefaultWert = true;
        private const bool _AtStammArtDefaultWert = false;
        private const bool _AtImSortimentDefaultWert = false;

        #endregion

        #region öffentliche Properties

        /// <summary>
        /// Settable, so a caller can swap in another instance; Verarbeite and SetzeZurueck then act
        /// on that one.
        /// </summary>
        public TdArtikel Artikel { get; set; }

        #endregion

        #region Konstruktoren

        public TdArtikelVerarbeiter()
        {
            _ErstelleNeuerArtikelUndSetzeDateZurueck();
        }

        #endregion
     
        #region private Methoden

        private void _ErstelleNeuerArtikelUndSetzeDateZurueck()
        {
            Artikel = new TdArtikel();
            // Resetting right after construction turns the null string properties of the new
            // TdArtikel into empty strings and sets AtMwstVk to true.
            SetzeZurueck();
        }

        #endregion

        #region ITdVerarbeiter Member

        public void Verarbeite(string name, string value)
        {
            // Names are matched by exact, case-sensitive comparison, so "atbezeichnung" or a name
            // with surrounding spaces falls to the default branch. A name seen twice overwrites
            // the earlier value.
            switch (name)
            {
                case "DOCFUNKTION":
                    Artikel.DocFunktion = _ErmittlerStringWert(value);
                    break;

                case "ATLIEFERANTILN":
                    Artikel.AtLieferantIln = _ErmittlerStringWert(value);
                    break;

                case "ATKUNDEILN":
                    Artikel.AtKundeIln = _ErmittlerStringWert(value);
                    break;

                case "ATBESTELLNR":
                    Artikel.AtBestellNr = _ErmittlerStringWert(value);
                    break;

                case "ATBEZEICHNUNG":
                    Artikel.AtBezeichnung = _ErmittlerStringWert(value);
                    break;

                case "ATWAEHRUNGVK":
                    Artikel.AtWaehrungVk = _ErmittlerStringWert(value);
                    break;

                case "ATMWSTVK":
                    Artikel.AtMwstVk = _ErmittleBoolWert(value, _AtMwstVkDefaultWert);
                    break;

                case "ATWAEHRUNGEK":
                    Artikel.AtWaehrungEk = _ErmittlerStringWert(value);
                    break;

                case "ATWGRID":
                    Artikel.AtWgrId = _ErmittlerStringWert(value);
                    break;

                case "ATSAISON":
                    Artikel.AtSaison = _ErmittlerStringWert(value);
                    break;

                case "ATSAISONBEZ":
                    Artikel.AtSaisonBez = _ErmittlerStringWert(value);
                    break;

                case "ATMARKE":
                    Artikel.AtMarke = _ErmittlerStringWert(value);
                    break;

                case "ATMARKEBEZ":
                    Artikel.AtMarkeBez = _ErmittlerStringWert(value);
                    break;

                case "ATKOLLEKTION":
                    Artikel.AtKollektion = _ErmittlerStringWert(value);
                    break;

                case "ATSTATUS":
                    Artikel.AtStatus = _ErmittlerStringWert(value);
                    break;

                case "ATSTICHWORT1":
                    Artikel.AtStichwort1 = _ErmittlerStringWert(value);
                    break;
                case "ATSTICHWORT2":
                    Artikel.AtStichwort2 = _ErmittlerStringWert(value);
                    break;

                case "ATSTICHWORT3":
                    Artikel.AtStichwort3 = _ErmittlerStringWert(value);
                    break;

                case "ATSTICHWORT4":
                    Artikel.AtStichwort4 = _ErmittlerStringWert(value);
                    break;

                case "ATKURZINFO1":
                    Artikel.AtKurzInfo1 = _ErmittlerStringWert(value);
                    break;

                case "ATKURZINFO2":
                    Artikel.AtKurzInfo2 = _ErmittlerStringWert(value);
                    break;

                case "ATSTAMMART":
                    Artikel.AtStammArt = _ErmittleBoolWert(value, _AtStammArtDefaultWert);
                    break;

                case "ATMWSTSTATUS":
                    Artikel.AtMwStStatus = _ErmittlerShortWert(value);
                    break;

                case "ATTYPETIKETT":
                    Artikel.AtTypEtikett = _ErmittlerStringWert(value);
                    break;

                case "ATIMSORTIMENT":
                    Artikel.AtImSortiment = _ErmittleBoolWert(value, _AtImSortimentDefaultWert);

                    break;

                case "ATGRUPPE":
                    Artikel.AtGruppe = _ErmittlerStringWert(value);
                    break;

                case "ATGRUPPEBEZ":
                    Artikel.AtGruppeBez = _ErmittlerStringWert(value);
                    break;

                case "ATLANGTEXT_DE":
                    Artikel.AtLangTextDe = _ErmittlerStringWert(value);
                    break;

                case "ATBESCHREIBUNG_DE":
                    Artikel.AtBeschreibungDe = _ErmittlerStringWert(value);
                    break;

                case "ATETIKETTTEXT_DE":
                    Artikel.AtEtikettTextDe = _ErmittlerStringWert(value);
                    break;

                case "ATDETAILTEXT_DE":
                    Artikel.AtDetailTextDe = _ErmittlerStringWert(value);
                    break;

                // This name is accepted and discarded, so it neither sets a property nor produces
                // a log entry.
                case "ATSTICHWORT1BEZ":
                    break;

                default:
                    // Unknown names only write a log entry and leave the article unchanged; no
                    // exception is raised.
                    LogSchreiber.SchreibeLogEintrag(LogLevel.Standard, $"Fehler: Name {name} Wert {value} nicht unterstützt.", string.Empty, "TdImportVerarbeiter");
                    break;
            }
        }

        /// <summary>
        /// Returns 0 for null, non-numeric or out-of-range text; for example "40000" exceeds
        /// short.MaxValue 32767 and yields 0, while " 12 " parses to 12 because surrounding
        /// whitespace is allowed.
        /// </summary>
        private short _ErmittlerShortWert(string value)
        {
            short result;

            if (!short.TryParse(value, out result))
            {
                return 0;
            }

            return result;
        }

        private string _ErmittlerStringWert(string value)
        {
            // Null becomes empty, so after Verarbeite the article holds no null text, matching
            // what SetzeZurueck sets.
            return value ?? string.Empty;
        }

        /// <summary>
        /// bool.TryParse accepts only True or False, case-insensitively and with surrounding
        /// whitespace; anything else, including "1", "0" or null, yields defaultValue. Example:
        /// ATMWSTVK with "0" ends as true, ATSTAMMART with "1" ends as false.
        /// </summary>
        private bool _ErmittleBoolWert(string value, bool defaultValue)
        {
            bool result;

            if (!bool.TryParse(value, out result))
            {
                return defaultValue;
            }

            return result;
        }

        public void BeendeVerarbeitungFuer(string name)
        {
            // Not needed.
        }

        public void SetzeZurueck()
        {
            // Resets the current article in place rather than creating a new TdArtikel, so a
            // caller holding a reference to it sees the reset.
            Artikel.SetzeZurueck();
        }

        #endregion
    }
}
