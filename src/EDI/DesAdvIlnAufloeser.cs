/*
 * Resolves one of three ILNs in a DesAdv's order head into a key and writes that key back into the
 * same head. The public method first stores the server parameters in a field, which the private
 * resolvers read instead of taking them as an argument. It then checks that the DesAdv, its head
 * and its position list exist. The ILN type selects the source field and the target key: Lieferant
 * and Hersteller ILNs go through _LiefService, the Lieferort ILN through _FiliService. A lookup
 * without a usable single result leaves the key as it was, while a null or empty ILN throws.
 */
using System;
using System.Linq;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class DesAdvIlnAufloeser : IDesAdvIlnAufloeser
    {
        private readonly ILiefService _LiefService;
        private readonly IFiliService _FiliService;
        /// <summary>
        /// Holds the Fili list of the most recent Lieferort lookup; each such call overwrites it.
        /// </summary>
        private System.Collections.Generic.IList<Fili> _FiliListe;
        private ServerParameter _AktuelleServerParameter;

        /// <summary>
        /// Builds the concrete Lief and Fili services.
        /// </summary>
        public DesAdvIlnAufloeser()
            : this(new LiefImplementation(), new FiliImplementation())
        {
        }

        public DesAdvIlnAufloeser(ILiefService liefService, IFiliService filiService)
        {
            _LiefService = liefService;
            _FiliService = filiService;
        }

        public void IlnAufloesenUndSchluesselEintragen(ServerParameter parameter, IlnTyp ilnTyp, DesAdv desAdv)
        {
            _AktuelleServerParameter = parameter;
            _PruefeDesAdv(desAdv);

            switch (ilnTyp)
            {
                case IlnTyp.Lieferant:
                    _LieferantenIlnAufloesenUndSchluesselEintragen(desAdv);
                    break;
                case IlnTyp.Hersteller:
                    _HerstellerIlnAufloesenUndSchluesselEintragen(desAdv);
                    break;
                case IlnTyp.Lieferort:
                    _LieferortIlnAufloesenUndSchluesselEintragen(desAdv);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("ilnTyp");
            }
        }

        private void _LieferortIlnAufloesenUndSchluesselEintragen(DesAdv desAdv)
        {
            var desAdvIln = desAdv.AuftragsKopf.desk_iln_lieferort;
            _PruefeIln(desAdvIln);

            _FiliListe = _FiliService.HoleFuerIln(_AktuelleServerParameter, desAdvIln);

            if (_FiliListe == null)
                return;

            // Only an unambiguous match sets the key: with zero, or two or more, Fili entries for
            // the ILN the key keeps its previous value.
            if (_FiliListe.Count == 1)
                desAdv.AuftragsKopf.desk_key_fili = _FiliListe.First().fili_key_fili;
        }

        private void _HerstellerIlnAufloesenUndSchluesselEintragen(DesAdv desAdv)
        {
            var desAdvIln = desAdv.AuftragsKopf.desk_iln_hersteller;
            _PruefeIln(desAdvIln);

            var rueckgabe = _LiefService.HoleEindeutigenLieferantFuerIln(_AktuelleServerParameter, desAdvIln);

            // A null result or an unsuccessful one leaves the Hersteller key untouched instead of
            // throwing.
            if (rueckgabe != null && rueckgabe.Erfolgreich())
                desAdv.AuftragsKopf.desk_key_herst = rueckgabe.Inhalt.lief_key_lief;
        }

        private void _LieferantenIlnAufloesenUndSchluesselEintragen(DesAdv desAdv)
        {
            var desAdvIln = desAdv.AuftragsKopf.desk_iln_lieferant;
            _PruefeIln(desAdvIln);

            var rueckgabe = _LiefService.HoleEindeutigenLieferantFuerIln(_AktuelleServerParameter, desAdvIln);

            if (rueckgabe != null && rueckgabe.Erfolgreich())
                desAdv.AuftragsKopf.desk_key_lief = rueckgabe.Inhalt.lief_key_lief;
        }

        private void _PruefeDesAdv(DesAdv desAdv)
        {
            if (desAdv == null)
                throw new ArgumentNullException("desAdv");

            if (desAdv.AuftragsKopf == null)
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvAuftragsKopfIstNull"]);

            if (desAdv.AuftragsPositionen == null)
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvPositionslisteIstNull"]);
        }

        private void _PruefeIln(string iln)
        {
            if (iln == null)
                throw new ArgumentNullException("iln");

            // Only the exact empty string is rejected here; an ILN made of spaces passes and goes
            // on to the lookup.
            if (iln == string.Empty)
                throw new ArgumentException(StaticsResourcen.Resourcen["DieIlnIstLeer"]);
        }
    }
}
