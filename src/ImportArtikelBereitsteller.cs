/*
 * Loads the Impa and Impg rows of one Impk once, then hands the articles out one at a time, each
 * paired with the sizes whose impg_key_impa matches its impa_key_impa. HoleDatenFuer must run
 * first: it rejects null inputs, resets the cursor to -1 and takes both lists from the loading
 * implementation. HoleNaechstenArtikel then advances the cursor until the list is used up, and
 * returns null afterwards or when nothing was loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class ImportArtikelBereitsteller : IImportArtikelBereitsteller
    {
        private readonly IImportArtikelImplementation _ImportArtikelImplementation;
        
        protected int _AktuellePosition;
        protected IList<Impa> _Artikel;
        protected IList<Impg> _Groessen;


        public ImportArtikelBereitsteller() : this(new ImportArtikelImplementation())
        {
            
        }

        public ImportArtikelBereitsteller(IImportArtikelImplementation importArtikelImplementation)
        {
            _ImportArtikelImplementation = importArtikelImplementation;
        }

        public ImportArtikel HoleNaechstenArtikel()
        {
            if (_Artikel == null) { return null; }
            // With the cursor at -1 and three articles, calls return positions 0, 1 and 2; the
            // next call sees 2 >= 2 and returns null. An empty list gives -1 >= -1 and returns
            // null at once.
            if (_AktuellePosition >= (_Artikel.Count - 1)) { return null; }

            return _NaechsterArtikel();
        }
        
        public void HoleDatenFuer(ServerParameter serverparameter, Impk kopf)
        {
            _PruefeParameter(serverparameter, kopf);
            _Initialisiere();
            _HoleDatenFuer(serverparameter, kopf);
        }
        
        private void _HoleDatenFuer(ServerParameter serverparameter, Impk kopf)
        {
            _ImportArtikelImplementation.LadeFuer(serverparameter, kopf);
            _Artikel = _ImportArtikelImplementation.Artikel;
            _Groessen = _ImportArtikelImplementation.Groessen;
        }

        private void _Initialisiere()
        {
            _AktuellePosition = -1;
            _Artikel = new List<Impa>();
            _Groessen = new List<Impg>();
        }

        private ImportArtikel _NaechsterArtikel()
        {
            var artikel = _Artikel[++_AktuellePosition];
            return new ImportArtikel
            {
                Artikeldaten = artikel,
                Groessen = _ErmittleGroessenFuer(artikel)
            };
        }

        private IList<Impg> _ErmittleGroessenFuer(Impa artikel)
        {
            // A null size list gives each article an empty list instead of throwing.
            return _Groessen == null ? new List<Impg>() : _Groessen.Where(x => x.impg_key_impa == artikel.impa_key_impa).ToList();
        }

        private void _PruefeParameter(ServerParameter serverparameter, Impk kopf)
        {
            if (serverparameter == null)
            {
                throw new ArgumentNullException("serverparameter");
            }

            if (kopf == null)
            {
                throw new ArgumentNullException("kopf");
            }
        }
    }
}
