/*
 * Base for converters that map one supplier property onto an article by checking it against master
 * data of type T1 served by T2. In stores the article, takes the first registered property and
 * chooses a path. If exact matching is enabled for the property's category, _OrdneZu queries the
 * service and either takes the value over or applies a default. Otherwise the subclass's _SetzeUm
 * handles it. Subclasses supply the take-over, the non-exact conversion and the memo handling,
 * while category and field-name lookup is fixed to KategorieErmittlerKums.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public abstract class UmsetzerStammdatenBasis<T1, T2> : UmsetzerBasis<Artikel>
        where T1 : IAbbildung
        where T2 : IImplementation<T1>
    {
        #region interne Variablen

        protected readonly IKategorieErmittlerKums _KategorieErmittler;
        protected readonly T2 _Service;
        protected Artikel _Artikel;
        protected Umsetzungseigenschaft _AktuelleEigenschaft;

        #endregion

        #region Methoden

        protected UmsetzerStammdatenBasis(T2 service)
        {
            _Service = service;
            _KategorieErmittler = new KategorieErmittlerKums();
        }

        public override void In(Artikel artikel)
        {
            _Uebernehme(artikel);
            _AktuelleEigenschaft = _ErmittleAktuelleEigenschaft();

            if (_IstExakteSucheAktiviert())
            {
                _OrdneZu();
            }
            else
            {
                _SetzeUm();
            }
        }

        #endregion

        #region Hilfsmethoden

        protected abstract void _NichtZugeordneteEigenschaftenMerken(string wert);

        /// <summary>
        /// Appends '#eigenschaft:wert' to agru_memo when the value is non-empty and
        /// lein_bemerkungsfeld is set. An empty memo plus 'farb' and 'rot' gives '#farb:rot'; a
        /// second call with 'matr' and 'Leder' gives '#farb:rot#matr:Leder'.
        /// </summary>
        protected void _NichtZugeordneteEigenschaftenMerken(string eigenschaft, string wert)
        {
            if (string.IsNullOrEmpty(wert)) return;
            if (!_OriginalEigenschaftInAgruMemo()) return;
            if (_Artikel == null || _Artikel.Grunddaten == null) return;
            if (string.IsNullOrEmpty(_Artikel.Grunddaten.agru_memo)) _Artikel.Grunddaten.agru_memo = string.Empty;

            _Artikel.Grunddaten.agru_memo += string.Format("#{0}:{1}", eigenschaft, wert);
        }

        protected virtual bool _OriginalEigenschaftInAgruMemo()
        {
            return _AktuelleEigenschaft.Lieferanteneinstellungen.lein_bemerkungsfeld;
        }

        protected abstract void _SetzeUm();

        protected virtual void _OrdneZu()
        {
            if (_IstElementVorhanden())
            {
                _UebernehmeEigenschaft();
            }
            else
            {
                _SetzeDefaultwert();
            }
        }

        protected bool _IstElementVorhanden()
        {
            // Only existence matters: the first record matching the field-equals-Id filter is
            // fetched and then discarded.
            var element = _Service.HoleAlleFuerFilter(ServerParameter, _ErstelleFilter()).FirstOrDefault();

            return (element != null);
        }

        protected abstract void _UebernehmeEigenschaft();
        protected virtual void _SetzeDefaultwert(){}

        private IList<Filterkriterium> _ErstelleFilter()
        {
            // Builds an ascending equality filter on the field named for the property, compared
            // against the property's Id.
            return Filterkriterium.FilterkriterienFuer(Filtertyp.Asc, Operator.Gleich, _ErmittleFeldnamen(),
                                                       _AktuelleEigenschaft.Id);
        }

        private string _ErmittleFeldnamen()
        {
            return _KategorieErmittler.ErmittleFeldnameFuer(_AktuelleEigenschaft.Eigenschaft);
        }

        protected bool _IstExakteSucheAktiviert()
        {
            return _AktuelleEigenschaft != null && !string.IsNullOrEmpty(_AktuelleEigenschaft.ExakteEigenschaften)
                   && _IstEigenschaftEingetragen();
        }

        private bool _IstEigenschaftEingetragen()
        {
            var kategorie = _ErmittleKategorie();

            // A plain substring test: the property counts as enabled when its category code
            // appears anywhere in ExakteEigenschaften, e.g. 'farb' inside 'matrfarb'. An empty
            // code is never enabled.
            return (!string.IsNullOrEmpty(kategorie) && _AktuelleEigenschaft.ExakteEigenschaften.Contains(kategorie));
        }

        protected virtual string _ErmittleKategorie()
        {
            return _KategorieErmittler.ErmittleKategorieFuer(_AktuelleEigenschaft.Eigenschaft);
        }

        protected virtual Umsetzungseigenschaft _ErmittleAktuelleEigenschaft()
        {
            // Only the first registered property is used, and any further ones are ignored by this
            // default. No property or a null first entry throws InvalidDataException.
            if (_Eigenschaften == null || _Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
                throw new InvalidDataException("Keine Eigenschaft gefunden.");

            var eigenschaften = _Eigenschaften.First();

            return eigenschaften;
        }

        protected void _Uebernehme(Artikel artikel)
        {
            _Artikel = artikel;
        }

        #endregion
    }

}
