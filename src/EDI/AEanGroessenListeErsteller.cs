/*
 * Builds one new Aean record per catalog size of an article, taking the EAN, position reference,
 * original size and FEDAS size from each KatalogArtikelGroesse and the Grunddaten and Ausfuehrung
 * keys from the article. Every record gets counter 1 and status Neu, and its supplier key is the
 * manufacturer key, with the sign flipped for manually created articles.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  /// <summary>
  /// Diese Klasse erstellt eine Groesslenliste von Aeans zu einer Liste von <see cref="KatalogArtikelGroesse"/>n.
  /// </summary>
  /// <seealso cref="Implementationen.EDI.IAeanGroessenListeErsteller" />
  public class AeanGroessenListeErsteller : IAeanGroessenListeErsteller
  {
    /// <summary>
    /// Erstelle die Groesslenliste von Aeans zu einer Liste von <see cref="KatalogArtikelGroesse"/>n.
    /// </summary>
    /// <param name="katalogArtikel">Der katalogArtikel.</param>
    /// <param name="artikel">Die artikel.</param>
    /// <returns>Die Aean-Liste.</returns>
    public IList<Aean> ErstelleAeanGroessenListe(KatalogArtikel katalogArtikel, Artikel artikel)
    {
      // A missing part gives null instead of an empty list, so callers must check for null;
      // artikel and katalogArtikel themselves are not checked here.
      if (artikel.Grunddaten == null) { return null; }
      if (artikel.Ausfuehrung == null) { return null; }
      if (katalogArtikel.Groessen == null) { return null; }

      // An empty Groessen list yields an empty list, and each size maps to exactly one record in
      // the same order.
      return katalogArtikel.Groessen.Select(groesse => new Aean
                                                       {
                                                         aean_counter = 1,
                                                         aean_key_lief = _SetzeDasVorzeichenFuerDenKeyLief(artikel),
                                                         aean_ean13 = groesse.Ean,
                                                         aean_pos_ref = (byte)groesse.PosRef,
                                                         aean_key_agru = artikel.Grunddaten.agru_key_agru,
                                                         aean_key_aaus = artikel.Ausfuehrung.aaus_key_aaus,
                                                         aean_originalgroesse = groesse.Groesse,
                                                         FedasGroesse = groesse.FedasGroesse,
                                                         Status = ElementStatus.Neu
                                                       }).ToList();
    }

    private static int _SetzeDasVorzeichenFuerDenKeyLief(IArtikel artikel)
    {
      // Example: agru_key_herst 120 becomes -120 when agru_manueller_artikel is set, and stays 120
      // otherwise.
      return artikel.Grunddaten.agru_manueller_artikel ? artikel.Grunddaten.agru_key_herst * -1 : artikel.Grunddaten.agru_key_herst;
    }
  }
}
