using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.WebKatalog
{
		/// <summary>
		/// Replaces GLNs with short names in the given list, so the display shows names instead of
		/// GLNs.
		/// </summary>
		public interface IHerstellerUndLieferantenBearbeiter
		{
				/// <summary>
				/// Ersetzt in den übergebenen Artikeln die Hersteller- und
				/// Lieferanten-GLN durch deren Kurzbezeichnung.
				/// </summary>
				/// <param name="parameter">der serverparameter</param>
				/// <param name="auswahlArtikelListe">liste der zu bearbeitenden Artikel.</param>
				void ErsetzeGlnDurchKurzbezeichnung(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe);
		}
}
