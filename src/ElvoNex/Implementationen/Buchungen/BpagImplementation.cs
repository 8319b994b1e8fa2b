/*
 * Service for bpag rows on the shared order-line mapper, plus a query for the still open dispo
 * quantities of one article.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Mengen und Preise der Auftragspositionen je Filiale und Größe (Tabelle bpag).
    /// </summary>
    public class BpagImplementation : ImplementationenBasis<Bpag, IAuftragszeilenMapper<Bpag>>, IBpagService
    {
        public BpagImplementation() : base(new AuftragszeilenMapper<Bpag>())
        {
        }

        public ObservableCollection<Bpag> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant)
        {
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, auftragsNrLieferant);
        }

        public ObservableCollection<Bpag> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            // Passes null as the supplier order number to the same mapper call; the mapper decides
            // what null selects.
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, null);
        }

        public IList<Bpag> ErmittleOffeneDispoMengeFuer(ServerParameter parameter, int keyAgru, byte keyAaus, DateTime von, DateTime bis)
        {
            // Selects rows by agru key and aaus key with delivery time from von inclusive up to
            // bis exclusive. Only open rows then remain: the ordered quantity must exceed the
            // received one, and no receipt counts as 0. For example, 10 ordered and 4 received
            // stays, while 10 ordered and 10 received drops out.
            return HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpag_key_agru", keyAgru),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpag_key_aaus", keyAaus),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.GroesserGleich, "bpag_liefzeit", von),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.KleinerAls, "bpag_liefzeit", bis)
            }).Where(b => b.bpag_menge > (b.bpag_eing_menge ?? 0m)).ToList();
        }
    }
}
