/*
 * Fills the Attribute part of an Artikel from an imported record. Wandle stores its arguments and
 * creates an Attr with defaults only when none exists. It then overwrites four fields from the
 * import data, each passed through KuerzeAuf with its own limit. It reports no errors of its own
 * and returns a parameterless FehlerObjekt.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Extensions;

    public class StandardArtikelWandlerAttr : IStandardArtikelWandler
    {
        private ServerParameter _ServerParameter;
        private Impa _Artikeldaten;
        private Artikel _Artikel;

        public FehlerObjekt Wandle(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            _UebernehmeParameter(serverParameter, importArtikel, artikel);

            // Creation has to run first, because _UbernimmtAttribute writes into Attribute without
            // checking it.
            _ErstelleArtikelattribut();
            _UbernimmtAttribute();

            return new FehlerObjekt();
        }

        private void _UebernehmeParameter(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            if (serverParameter == null)
            {
                throw new System.ArgumentNullException("serverParameter");
            }

            if (importArtikel == null)
            {
                throw new System.ArgumentNullException("importArtikel");
            }

            if (artikel == null)
            {
                throw new System.ArgumentNullException("artikel");
            }

            _ServerParameter = serverParameter;
            _Artikeldaten = importArtikel.Artikeldaten;
            _Artikel = artikel;
        }

        private void _ErstelleArtikelattribut()
        {
            // An existing Attr keeps its status and attr_oss; only a newly created Attr gets these
            // defaults.
            if (_Artikel.Attribute == null)
            {
                _Artikel.Attribute = new Attr
                {
                    Status = ElementStatus.Unveraendert,
                    attr_oss = true
                };
            }
        }

        private void _UbernimmtAttribute()
        {
            // The limits are 50, 6, 50 and 6, and the product group code is stored in attr_ofedas.
            _Artikel.Attribute.attr_herst_artnr = _Artikeldaten.impa_lianr.KuerzeAuf(50);
            _Artikel.Attribute.attr_farb_id = _Artikeldaten.impa_farbe.KuerzeAuf(6);
            _Artikel.Attribute.attr_farb_bez = _Artikeldaten.impa_farbe_bez.KuerzeAuf(50);
            _Artikel.Attribute.attr_ofedas = _Artikeldaten.impa_warengrp.KuerzeAuf(6);
        }
    }
}
