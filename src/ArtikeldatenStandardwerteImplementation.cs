using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt einen neuen, noch ungespeicherten Artikel des Mandanten: Grunddaten (angelegt
    /// jetzt, vom Bearbeiter), eine Ausführung, Attribute, leere EAN-, Preis-, Konditions- und
    /// Sortimentslisten, eine leere Mindestbestellmenge; alle Teile mit Status Neu.
    /// </summary>
    public class ArtikeldatenStandardwerteImplementation : IArtikeldatenStandardwerteService
    {
        public Artikel ErzeugeArtikel(ServerParameter serverParameter)
        {
            var jetzt = DatumsBereitsteller.Jetzt();
            return new Artikel
            {
                Grunddaten = new Agru { agru_mandant = serverParameter.Mandant, agru_anlagedatum = jetzt, agru_editdat = jetzt, Status = ElementStatus.Neu },
                Ausfuehrung = new Aaus { aaus_mandant = serverParameter.Mandant, aaus_editdat = jetzt, Status = ElementStatus.Neu },
                Attribute = new Attr { attr_mandant = serverParameter.Mandant, Status = ElementStatus.Neu },
                AeanGroessenListe = new List<Aean>(),
                Artikelpreise = new Artikelpreise { Preise = new ObservableCollection<PreisPosition>() },
                Weitere = new ArtikelWeitereDaten(),
                Konditionensgruppen = new List<Akek>(),
                ArtikelSortimente = new List<ArtikelSortiment>(),
                ArtikelMindestBestellMenge = new Ambm { ambm_mandant = serverParameter.Mandant, Status = ElementStatus.Neu },
                Status = ElementStatus.Neu
            };
        }
    }
}
