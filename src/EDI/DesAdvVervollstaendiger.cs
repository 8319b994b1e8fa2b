/*
 * Completes imported DES-Advice data by filling in keys that the import left empty: article keys
 * on each position via an EAN lookup, and header keys for up to three ILNs via an ILN resolver.
 * Both public methods store the given server parameters in a field before delegating, so the
 * helpers read them from there and one instance carries the parameters of its most recent call.
 */
using GlobaleDefinitionen;
using Implementationen;


namespace Implementationen.EDI
{
    public class DesAdvVervollstaendiger : IDesAdvVervollstaendiger
    {
        #region Variablen

        private readonly IEanSuche _ArtikelSuche;
        private readonly IDesAdvIlnAufloeser _IlnAufloeser;

        private ServerParameter _AktuelleServerParameter;

        #endregion


        #region Konstruktoren

        /// <summary>
        /// The default constructor takes the ILN resolver from DesAdvObjektFabrik, so a delegate
        /// substituted there also reaches instances built this way.
        /// </summary>
        public DesAdvVervollstaendiger() : this (new EanSuche(), DesAdvObjektFabrik.Erzeuge<IDesAdvIlnAufloeser>())
        {
        }

        public DesAdvVervollstaendiger(IEanSuche artikelSuche, IDesAdvIlnAufloeser ilnAufloeser)
        {
            _ArtikelSuche = artikelSuche;
            _IlnAufloeser = ilnAufloeser;
        }
        #endregion

        #region Methoden

        public void TrageFehlendeSchluesselEin(ServerParameter parameter, DesAdv importdaten)
        {
            _AktuelleServerParameter = parameter;
            _TrageFehlendeArtikelSchluesselEin(importdaten);
        }

        /// <summary>
        /// Trägt fehlende Schlüssel für die <paramref name="importdaten"/> ein
        /// </summary>
        /// <param name="importdaten">Die zu verarbeitenden Importdaten</param>
        private void _TrageFehlendeArtikelSchluesselEin(DesAdv importdaten)
        {
            // Positions are handled independently in list order; a null importdaten or a null
            // position list throws here, since nothing is checked first.
            foreach (var position in importdaten.AuftragsPositionen)
            {
                _TrageArtikelEin(position);
            }
        }

        /// <summary>
        /// Versucht anhand der Importpositionen die Key´s der <paramref name="position"/> einzutragen
        /// </summary>
        /// <param name="position">Die betriffende Auftragsposition</param>
        private void _TrageArtikelEin(Desp position)
        {
            // A position that already carries all three keys is left untouched; if any key is
            // missing, e.g. agru 5 and aaus 3 but pos_ref null, the lookup runs and all three
            // values are overwritten.
            if (_IstArtikelBereitsIdentifiziert(position))
            {
                return;
            }
            
            // The EAN lookup is stateful: a false result leaves the position unchanged without an
            // error, and the search object's key properties are copied only after a true result.
            if (!_ArtikelSuche.SetzeArtikel(_AktuelleServerParameter, position.desp_eannr))
            {
                return;
            }

            _TrageSchluesselEin(position);
        }

        private void _TrageSchluesselEin(Desp position)
        {
            position.desp_key_agru = _ArtikelSuche.KeyAgru;
            position.desp_key_aaus = _ArtikelSuche.KeyAaus;
            position.desp_pos_ref = _ArtikelSuche.PosRef;
        }

        /// <summary>
        ///     Prüft, ob der über die EAN angegebene Artikel mit FENNEBEX identifiziert wurde.
        /// </summary>
        /// <param name="position">Die Auftragsposition, deren Artikel geprüft wird</param>
        /// <returns>true für mit FENNEBEX identifizierte Artikel</returns>
        private bool _IstArtikelBereitsIdentifiziert(Desp position)
        {
            return (position.desp_key_agru > 0) && (position.desp_key_aaus != null) && (position.desp_key_aaus != 0) && (position.desp_pos_ref != null) && (position.desp_pos_ref != 0);
        }

        public void TrageSchluesselFuerIlnsEin(ServerParameter parameter, DesAdv importdaten)
        {
            _AktuelleServerParameter = parameter;

            if (importdaten == null || importdaten.AuftragsKopf == null)
            {
                return;
            }

            // Each non-null ILN field triggers its own resolver call with the matching type, so a
            // header with only a supplier ILN causes exactly one call.
            if (importdaten.AuftragsKopf.desk_iln_hersteller != null)
            {
                _IlnAufloeser.IlnAufloesenUndSchluesselEintragen(_AktuelleServerParameter, IlnTyp.Hersteller, importdaten);
            }
            if (importdaten.AuftragsKopf.desk_iln_lieferant != null)
            {
                _IlnAufloeser.IlnAufloesenUndSchluesselEintragen(_AktuelleServerParameter, IlnTyp.Lieferant, importdaten);
            }
            if (importdaten.AuftragsKopf.desk_iln_lieferort != null)
            {
                _IlnAufloeser.IlnAufloesenUndSchluesselEintragen(_AktuelleServerParameter, IlnTyp.Lieferort, importdaten);
            }
        }

        #endregion
    }
}
