/*
 * Adapts IArtikeldatenService to IArtikelService by passing the filter on unchanged and wrapping
 * the resulting article list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest gespeicherte Artikel über die Artikeldaten (agru, aaus, attr).
    /// </summary>
    public class ArtikelImplementation : IArtikelService
    {
        private readonly IArtikeldatenService _ArtikeldatenService;

        /// <summary>
        /// Without arguments it builds its own ArtikeldatenImplementation with all of that class's
        /// default services.
        /// </summary>
        public ArtikelImplementation() : this(new ArtikeldatenImplementation())
        {
        }

        public ArtikelImplementation(IArtikeldatenService artikeldatenService)
        {
            _ArtikeldatenService = artikeldatenService;
        }

        public ObservableCollection<Artikel> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            // A new ObservableCollection is built from the returned list on each call.
            return new ObservableCollection<Artikel>(_ArtikeldatenService.HoleAlleFuerFilter(serverParameter, filterkriterien));
        }
    }
}
