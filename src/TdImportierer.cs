/*
 * Dispatches the node stream of one XML file to three section processors and passes their results
 * to ITdDatenImportierer. The element that opens a section (HEADER, ARTIKEL, MODELL or MODELLE)
 * chooses the current processor, and every text value goes to that processor. When an ARTIKEL
 * element closes, the article and its collected models are handed over. The header is handed over
 * only in SpeichereImportdaten, after the whole file has been read and right before the single
 * save.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public class TdImportierer : ITdImportierer
    {
        private readonly ITdDatenImportierer _TdDatenImportierer;
        private readonly ITdKopfVerarbeiter _KopfVerarbeiter;
        private readonly ITdArtikelVerarbeiter _ArtikelVerarbeiter;
        private readonly ITdModelleVerarbeiter _ModelleVerarbeiter;

        /// <summary>
        /// Current section processor; the first matching section element sets it, and other
        /// elements leave it unchanged.
        /// </summary>
        private ITdVerarbeiter _Verarbeiter;

        public TdImportierer()
            : this(new TdDatenImportierer(), new TdKopfVerarbeiter(), new TdArtikelVerarbeiter(), new TdModelleVerarbeiter())
        {

        }

        public TdImportierer(ITdDatenImportierer tdDatenImportierer, 
            ITdKopfVerarbeiter kopfVerarbeiter, 
            ITdArtikelVerarbeiter artikelVerarbeiter,
            ITdModelleVerarbeiter modelleVerarbeiter)
        {
            _TdDatenImportierer = tdDatenImportierer;
            _KopfVerarbeiter = kopfVerarbeiter;
            _ArtikelVerarbeiter = artikelVerarbeiter;
            _ModelleVerarbeiter = modelleVerarbeiter;
        }

        public void Initialisiere (ServerParameter serverParameter)
        {
            _TdDatenImportierer.Initialisiere(serverParameter);
        }

        public void StarteVerarbeitungFuer(string name)
        {
            // Field elements such as DOKUMENTID match no case, so they keep the processor of the
            // surrounding section and their text lands there.
            _SetzeVerarbeiterFuer(name);
        }

        public void Verarbeite(string name, string value)
        {
            _Verarbeiter.Verarbeite(name, value);
        }

        public void BeendeVerarbeitungFuer(string name)
        {
            // Every end element reaches the current processor first; only after that does the end
            // of ARTIKEL trigger the hand-over.
            _BeendeVerarbeitungFuer(name);
        }

        public void SpeichereImportdaten(string fullName)
        {
            // Kopf holds whatever the header processor collected, so the header must have been
            // read before this call.
            _TdDatenImportierer.UebernehmeKopfdatenAus(_KopfVerarbeiter.Kopf, fullName);
            _TdDatenImportierer.Speichere();
        }

        private void _SetzeVerarbeiterFuer(string name)
        {
            switch (name)
            {
                case "MODELL":
                case "MODELLE":
                    _AktualisiereVerarbeiter(_ModelleVerarbeiter);
                    break;

                case "ARTIKEL":
                    // Models are cleared when an article opens, so an article never receives the
                    // models of the one before it.
                    _ModelleVerarbeiter.SetzeZurueck();
                    _AktualisiereVerarbeiter(_ArtikelVerarbeiter);
                    break;
                case "HEADER":
                    _AktualisiereVerarbeiter(_KopfVerarbeiter);
                    break;
            }
        }

        private void _AktualisiereVerarbeiter(ITdVerarbeiter verarbeiter)
        {
            // The processor is reset each time its section opens, so values from the previous
            // section do not carry over; a MODELL inside MODELLE keeps the models before it.
            if (_Verarbeiter == verarbeiter && verarbeiter == _ModelleVerarbeiter) { return; }
            _Verarbeiter = verarbeiter;
            _Verarbeiter.SetzeZurueck();
        }

        private void _BeendeVerarbeitungFuer(string name)
        {
            _Verarbeiter.BeendeVerarbeitungFuer(name);
            _UebernehmeDaten(name);
        }

        private void _UebernehmeDaten(string name)
        {
            switch (name)
            {
                // Only the end of ARTIKEL hands data over; the end of HEADER or MODELLE does
                // nothing here.
                case "ARTIKEL":
                    _UebernehmeArtikel();
                    break;
            }
        }

        private void _UebernehmeArtikel()
        {
            _TdDatenImportierer.UebernehmeArtikeldatenAus(_ArtikelVerarbeiter.Artikel, _ModelleVerarbeiter.Modelle);
        }
    }
}
