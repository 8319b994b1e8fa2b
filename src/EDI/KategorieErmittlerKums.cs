/*
 * Maps an article property to a short category code and to the field name used for master-data
 * lookups. UmsetzerStammdatenBasis uses the category code to decide whether exact matching is
 * enabled for a property, and the field name to build the equality filter for the service query.
 * Properties without a case get an empty string from either method.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class KategorieErmittlerKums: IKategorieErmittlerKums
    {
        #region Konstanten

        #endregion

        #region interne Variablen

        #endregion

        #region Properties

        #endregion

        #region Methoden
        /// <summary>
        /// Farbe and Farbbezeichnung share the code 'farb', so enabling exact matching for colour
        /// covers both. Zielgruppe maps to 'jzkz'.
        /// </summary>
        public string ErmittleKategorieFuer(Artikeleigenschaft eigenschaft)
        {
            switch (eigenschaft)
            {
                case Artikeleigenschaft.Farbe:
                case Artikeleigenschaft.Farbbezeichnung:
                    return "farb";
                case Artikeleigenschaft.Material:
                    return "matr";
                case Artikeleigenschaft.Form:
                    return "form";
                case Artikeleigenschaft.Weite:
                    return "weit";
                case Artikeleigenschaft.Absatz:
                    return "absa";
                case Artikeleigenschaft.Futter:
                    return "futt";
                case Artikeleigenschaft.Sohle:
                    return "sohl";
                case Artikeleigenschaft.Erlebniskollektion:
                    return "erle";
                case Artikeleigenschaft.Branche:
                    return "bran";
                case Artikeleigenschaft.Saison:
                    return "sais";
                case Artikeleigenschaft.Zielgruppe:
                    return "jzkz";
                case Artikeleigenschaft.Warengruppe:
                    return "wgru";
                case Artikeleigenschaft.Trademark:
                    return "trmk";
                case Artikeleigenschaft.Lagerplatz:
                    return "lage";
                case Artikeleigenschaft.Memo:
                    return "memo";
                // Any property not listed, such as Vpe1 or Mindestbestellmenge, yields an empty
                // code, so the base converter's default category check treats exact matching as
                // not enabled for it.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same cases as the category mapping except Saison and Zielgruppe, which have a
        /// category code but fall through to an empty field name here. Memo maps to 'agru_memo',
        /// the only name not prefixed with its own category code.
        /// </summary>
        public string ErmittleFeldnameFuer(Artikeleigenschaft eigenschaft)
        {
            switch (eigenschaft)
            {
                case Artikeleigenschaft.Farbe:
                case Artikeleigenschaft.Farbbezeichnung:
                    return "farb_farbe";
                case Artikeleigenschaft.Material:
                    return "matr_matr";
                case Artikeleigenschaft.Form:
                    return "form_form";
                case Artikeleigenschaft.Weite:
                    return "weit_weite";
                case Artikeleigenschaft.Absatz:
                    return "absa_absa";
                case Artikeleigenschaft.Futter:
                    return "futt_futter";
                case Artikeleigenschaft.Sohle:
                    return "sohl_sohle";
                case Artikeleigenschaft.Erlebniskollektion:
                    return "erle_erlebnis";
                case Artikeleigenschaft.Branche:
                    return "bran_branche";
                case Artikeleigenschaft.Warengruppe:
                    return "wgru_warengrp";
                case Artikeleigenschaft.Trademark:
                    return "trmk_Trademark";
                case Artikeleigenschaft.Lagerplatz:
                    return "lage_lagerplatz";
                case Artikeleigenschaft.Memo:
                    return "agru_memo";
                default:
                    return string.Empty;
            }
        }
        #endregion
    }

}
