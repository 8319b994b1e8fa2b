using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Einkaufskonditionen eines Lieferanten: die Vorlagen in akek (ohne
    /// Zuordnung, akek_key_akez 0) des Lieferanten, allgemein (ohne Konditionsgruppe) oder für
    /// die Konditionsgruppe, in ihrer Reihenfolge. Die Konditionen gelten nacheinander.
    /// </summary>
    public class LieferantenKonditionenErmittler : ILieferantenKonditionenErmittler
    {
        private readonly IImplementation<Akek> _AkekService;

        public LieferantenKonditionenErmittler() : this(new ImplementationenBasis<Akek, IDatenMapper<Akek>>(new DatenMapper<Akek>()))
        {
        }

        public LieferantenKonditionenErmittler(IImplementation<Akek> akekService)
        {
            _AkekService = akekService;
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _AkekService.InitialisiereImplementation(dbZugriff);
        }

        public ErweiterteRabattParameter HoleKonditionenFuer(ServerParameter parameter, KonditionFilterParameter filterParameter)
        {
            var vorlagen = _AkekService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "akek_key_lief", filterParameter.KeyLief),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "akek_key_akez", 0)
            });
            var konditionen = vorlagen
                .Where(k => !k.akek_key_kond.HasValue || k.akek_key_kond == 0 || k.akek_key_kond == filterParameter.KeyKonditionsgruppe)
                .OrderBy(k => k.akek_reihenfolge)
                .ToList();
            if (filterParameter.MussKonditionsgruppeAngepasstWerden)
            {
                konditionen.Where(k => k.akek_key_kond.HasValue && k.akek_key_kond == filterParameter.KeyKonditionsgruppe)
                    .ToList().ForEach(k => k.akek_rabatt = filterParameter.KonditionsgruppenProzent);
            }
            return new ErweiterteRabattParameter { AkekListe = konditionen };
        }

        public decimal BerechneEkNetto(int keyFili, decimal ekBrutto, decimal ekKosten, ErweiterteRabattParameter konditionen)
        {
            decimal netto = ekBrutto;
            foreach (var kondition in konditionen?.AkekListe ?? new List<Akek>())
            {
                netto *= 1 - kondition.akek_rabatt / 100;
            }
            return Math.Round(netto + ekKosten, 2);
        }
    }
}
