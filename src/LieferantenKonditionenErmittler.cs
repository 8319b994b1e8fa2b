/*
 * Both public results start from _HoleVorlagenFuer, which reads the supplier's unassigned
 * templates from the akek service and narrows them in memory. HoleKonditionenFuer sorts the
 * templates and hands them on for BerechneEkNetto. ErmittleRabattFuer instead stores the unsorted
 * set in Konditionsgruppen as a side effect and returns one percentage. Initialisiere must run
 * first so the akek service has database access.
 */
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
    /// die Konditionsgruppe, für alle Warengruppen (leer) oder die gesuchte. Für eine Disposition
    /// gelten sie nacheinander in ihrer Reihenfolge; als Einkaufsrabatt ist der Rabatt ihre Summe,
    /// oder der angegebene KonditionsgruppenProzent, wenn die Konditionsgruppe angepasst werden
    /// muss und er über 0 ist.
    /// </summary>
    public class LieferantenKonditionenErmittler : ILieferantenKonditionenErmittler
    {
        /// <summary>
        /// Data service for the akek templates; it is the only data source of this class.
        /// </summary>
        private readonly IImplementation<Akek> _AkekService;

        /// <summary>
        /// Holds the templates found by the last ErmittleRabattFuer call. It is empty until then,
        /// and HoleKonditionenFuer does not touch it.
        /// </summary>
        public IList<Akek> Konditionsgruppen { get; private set; }

        public LieferantenKonditionenErmittler() : this(new ImplementationenBasis<Akek, IDatenMapper<Akek>>(new DatenMapper<Akek>()))
        {
        }

        public LieferantenKonditionenErmittler(IImplementation<Akek> akekService)
        {
            _AkekService = akekService;
            Konditionsgruppen = new List<Akek>();
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _AkekService.InitialisiereImplementation(dbZugriff);
        }

        public ErweiterteRabattParameter HoleKonditionenFuer(ServerParameter parameter, KonditionFilterParameter filterParameter)
        {
            // A lower akek_reihenfolge comes first, so it is applied first in BerechneEkNetto.
            var konditionen = _HoleVorlagenFuer(parameter, filterParameter)
                .OrderBy(k => k.akek_reihenfolge)
                .ToList();
            if (filterParameter.MussKonditionsgruppeAngepasstWerden)
            {
                // Only templates bound to exactly this condition group receive the given percent;
                // general ones (null or 0) keep their own rabatt. A missing percent sets the bound
                // ones to 0. The change is made on the objects just read.
                konditionen.Where(k => k.akek_key_kond.HasValue && k.akek_key_kond == filterParameter.KeyKonditionsgruppe)
                    .ToList().ForEach(k => k.akek_rabatt = filterParameter.KonditionsgruppenProzent ?? 0);
            }
            return new ErweiterteRabattParameter { AkekListe = konditionen };
        }

        public decimal BerechneEkNetto(int keyFili, decimal ekBrutto, decimal ekKosten, ErweiterteRabattParameter konditionen)
        {
            decimal netto = ekBrutto;
            // Null conditions leave the gross price unchanged before costs are added.
            foreach (var kondition in konditionen?.AkekListe ?? new List<Akek>())
            {
                // Discounts compound here: a gross of 100 with 10 and 5 percent gives 100 * 0.9 *
                // 0.95 = 85.5.
                netto *= 1 - kondition.akek_rabatt / 100;
            }
            // Costs are added after all discounts, and only then is the sum rounded, so 85.5 plus
            // costs 2 gives 87.50.
            return Math.Round(netto + ekKosten, 2);
        }

        public decimal ErmittleRabattFuer(ServerParameter serverParameter, KonditionFilterParameter parameter)
        {
            Konditionsgruppen = _HoleVorlagenFuer(serverParameter, parameter).ToList();
            // A group percent of null or 0 falls back to the sum, even when the group is to be
            // adjusted.
            if (parameter.MussKonditionsgruppeAngepasstWerden && parameter.KonditionsgruppenProzent > 0)
            {
                return parameter.KonditionsgruppenProzent.Value;
            }
            // Here the discounts are added, not compounded: 10 and 5 give 15.
            return Konditionsgruppen.Sum(k => k.akek_rabatt);
        }

        private IEnumerable<Akek> _HoleVorlagenFuer(ServerParameter parameter, KonditionFilterParameter filterParameter)
        {
            // After the query, a template with no group (null or 0) applies to every group,
            // otherwise only to the requested one. Likewise, an empty commodity group applies to
            // every commodity group.
            return _AkekService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "akek_key_lief", filterParameter.KeyLief),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "akek_key_akez", 0)
            })
                .Where(k => !k.akek_key_kond.HasValue || k.akek_key_kond == 0 || k.akek_key_kond == filterParameter.KeyKonditionsgruppe)
                .Where(k => string.IsNullOrEmpty(k.akek_warengrp) || k.akek_warengrp == filterParameter.Warengruppe);
        }
    }
}
