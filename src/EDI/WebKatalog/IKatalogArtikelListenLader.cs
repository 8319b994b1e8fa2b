using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System.Collections.Generic;

namespace Implementationen.EDI.WebKatalog
{
		/// <summary>
		/// schnittstelle welche artikel aus der katalog-liste lädt
		/// </summary>
		public interface IKatalogArtikelListenLader
		{
				/// <summary>
				/// ermittelt alle katalogartikel für die übergebene artikelliste
				/// </summary>
				/// <param name="parameter">parameter</param>
				/// <param name="auswahlArtikelListe">die auswahlartikelliste</param>
				/// <returns>das fehlerobjekt</returns>
				FehlerObjekt HoleKatalogArtikelListe(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe);

				/// <summary>
				/// die zuletzt geladene katalogartikelliste
				/// </summary>
				KatalogArtikel[] KatalogArtikelListe { get; set; }

		}
}
