/*
 * Pulls the pending import headers from the header service. For each header, it has the article
 * provider load that header's articles and hands them to the article creator until the provider
 * returns null. Importiere must be called with a non-null server parameter, which is stored in a
 * field and reused by every later service call in the pass. The loaded headers are also kept in a
 * field between steps and are processed in the order the service returns them.
 */
using System;
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    /// <summary>
    /// Runs one import pass: loads every header with status 0, then feeds each article of each
    /// header to the creator one at a time and sets the header to status 1, so the next pass does
    /// not process it again.
    /// </summary>
    public class StandardArtikelImportierer
    {
        private readonly IImpkService _ImpkService;
        private readonly IImportArtikelBereitsteller _ImportArtikelBereitsteller;
        private readonly IStandardArtikelErsteller _StandardArtikelErsteller;

        private ServerParameter _ServerParameter;
        private IList<Impk> _Kopfdaten;

        /// <summary>
        /// Wires up the default implementations; the other constructor lets callers supply their
        /// own services.
        /// </summary>
        public StandardArtikelImportierer()
            : this(new ImpkImplementation(), new ImportArtikelBereitsteller(),
                new StandardArtikelErsteller())
        {
        }

        public StandardArtikelImportierer(IImpkService impkService,
            IImportArtikelBereitsteller importArtikelBereitsteller, IStandardArtikelErsteller standardArtikelErsteller)
        {
            _ImpkService = impkService;
            _ImportArtikelBereitsteller = importArtikelBereitsteller;
            _StandardArtikelErsteller = standardArtikelErsteller;
        }

        public void Importiere(ServerParameter parameter)
        {
            _UebernehmeParameter(parameter);
            _LadeKopfdaten();
            // Returns when HatElemente reports no headers, so nothing is saved.
            if (_KeineKopfdatenVorhanden()) { return; }
            _VerarbeiteKopfdaten();
        }

        private void _VerarbeiteKopfdaten()
        {
            foreach (var kopf in _Kopfdaten) {
                _VerarbeiteArtikel(kopf);
            }
        }

        private void _VerarbeiteArtikel(Impk kopf)
        {
            // Must run before the loop, because it primes the provider with this header's
            // articles, which HoleNaechstenArtikel then hands out one by one.
            _LadeArtikeldatenFuer(kopf);
            ImportArtikel artikel;
            while ((artikel = _ImportArtikelBereitsteller.HoleNaechstenArtikel()) != null) {
                _Importiere(artikel);
            }
            // Only reached after the provider runs out of articles. If the creator throws, the
            // exception leaves Importiere and this header is not saved with status 1, so it stays
            // pending.
            kopf.impk_status = 1;
            kopf.Status = ElementStatus.Geaendert;
            _ImpkService.Speichere(_ServerParameter, kopf);
        }

        private void _Importiere(ImportArtikel artikel)
        {
            _StandardArtikelErsteller.ErstelleAus(_ServerParameter, artikel);            
        }

        private void _LadeArtikeldatenFuer(Impk kopf)
        {
            _ImportArtikelBereitsteller.HoleDatenFuer(_ServerParameter, kopf);
        }

        private void _LadeKopfdaten()
        {
            _Kopfdaten = _ImpkService.HoleAlleFuerFilter(_ServerParameter, _ErstelleFilter());
        }

        private IList<Filterkriterium> _ErstelleFilter()
        {
            return
                new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "impk_status", 0)
                };
        }

        private bool _KeineKopfdatenVorhanden()
        {
            return !_Kopfdaten.HatElemente();
        }

        private void _UebernehmeParameter(ServerParameter parameter)
        {
            if (parameter == null) { throw new ArgumentNullException("parameter"); }
            _ServerParameter = parameter;
        }
    }
}
