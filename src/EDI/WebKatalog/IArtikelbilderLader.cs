using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.WebKatalog
{
		/// <summary> Schnittstelle zum Beziehen von Bildern vom Webservice</summary>
		public interface IArtikelbilderLader
		{
				/// <summary>
				/// Holt die Artikelbilder vom Webservice anhand der Artikel-EAN
				/// </summary>
				/// <param name="parameter">der serverparameter</param>
				/// <param name="aeanListe">die eans der artikel</param>
				/// <returns>eine Liste von Webservicebildern</returns>
				IList<Implementationen.WebService.WebServiceBild> HoleArtikelbilder(ServerParameter parameter, IList<string> aeanListe);
		}
}
