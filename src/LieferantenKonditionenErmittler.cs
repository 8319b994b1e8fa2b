using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Konditionsgruppen (akek) des Lieferanten, die zur Konditionsgruppe (oder 0) und zur
    /// Warengruppe (oder leer) passen; der Rabatt ist ihre Summe, oder der angegebene
    /// KonditionsgruppenProzent, wenn die Konditionsgruppe angepasst werden muss und er über 0 ist.
    /// </summary>
    public class LieferantenKonditionenErmittler : ILieferantenKonditionenErmittler
    {
        private readonly IImplementation<Akek> _AkekService;

        public IList<Akek> Konditionsgruppen { get; private set; }

        public LieferantenKonditionenErmittler() : this(new ImplementationenBasis<Akek, IDatenMapper<Akek>>(new DatenMapper<Akek>()))
        {
        }

        public LieferantenKonditionenErmittler(IImplementation<Akek> akekService)
        {
            _AkekService = akekService;
            Konditionsgruppen = new List<Akek>();
        }

        public decimal ErmittleRabattFuer(ServerParameter serverParameter, KonditionFilterParameter parameter)
        {
            Konditionsgruppen = _AkekService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "akek_key_lief", parameter.KeyLief))
                .Where(k => k.akek_key_kond == 0 || k.akek_key_kond == parameter.KeyKonditionsgruppe)
                .Where(k => string.IsNullOrEmpty(k.akek_warengrp) || k.akek_warengrp == parameter.Warengruppe)
                .ToList();
            if (parameter.MussKonditionsgruppeAngepasstWerden && parameter.KonditionsgruppenProzent > 0)
            {
                return parameter.KonditionsgruppenProzent.Value;
            }
            return Konditionsgruppen.Sum(k => k.akek_rabatt);
        }
    }
}
