/*
 * Service for order heads (bkop). It builds new heads, looks heads up by order number or as the
 * open order, and updates their status fields. New heads only take their number from the key
 * generator and are not saved here; the caller saves them. Each update method loads the head, sets
 * editor and edit date, marks it Geaendert and saves through the base class.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Auftragsköpfe (Tabelle bkop). Neue Aufträge bekommen die nächste Bestellnummer aus
    /// dem Schlüsselgenerator (größte bkop_bestnr plus eins).
    /// </summary>
    public class BkopImplementation : ImplementationenBasis<Bkop, IDatenMapper<Bkop>>, IBkopService
    {
        private readonly ISchluesselGenerator _SchluesselGenerator;

        public BkopImplementation() : this(new DatenMapper<Bkop>(), new BkopNummernGenerator())
        {
        }

        public BkopImplementation(IDatenMapper<Bkop> mapper, ISchluesselGenerator schluesselGenerator) : base(mapper)
        {
            _SchluesselGenerator = schluesselGenerator;
        }

        /// <summary>
        /// Hands the access to the key generator as well. Without this, the default generator would
        /// keep the access it got from the factory in its constructor, and the number would not be
        /// read through the same access as the saves.
        /// </summary>
        public override void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            base.InitialisiereImplementation(dbZugriff);
            _SchluesselGenerator.InitialisiereSchluesselGenerator(dbZugriff);
        }

        public Bkop ErstelleNeuenAuftrag(ServerParameter parameter, int keyLief, int? keyVert)
        {
            // The order number also becomes the first text order number, e.g. 4712 gives "4712".
            int bestnr = _SchluesselGenerator.HoleSchluesselFuer(parameter);
            return new Bkop
            {
                Status = ElementStatus.Neu,
                bkop_mandant = parameter.Mandant,
                bkop_bestnr = bestnr,
                bkop_auftragsnr = bestnr.ToString(),
                bkop_key_lief = keyLief,
                bkop_key_vert = keyVert,
                bkop_datum = DatumsBereitsteller.Jetzt(),
                bkop_editdat = DatumsBereitsteller.Jetzt(),
                bkop_editor = parameter.Editor
            };
        }

        public Bkop ErstelleNeuenAuftragMitPraefix(ServerParameter parameter, int keyLief, int? keyVert, string praefix)
        {
            Bkop bkop = ErstelleNeuenAuftrag(parameter, keyLief, keyVert);
            // The prefix goes only in front of the text number while bestnr stays numeric, e.g.
            // prefix A and number 4712 give A4712.
            bkop.bkop_auftragsnr = praefix + bkop.bkop_auftragsnr;
            return bkop;
        }

        public Bkop HoleBkopFuerBestellnummer(ServerParameter parameter, int bestellnummer)
        {
            // Returns null when no head has this order number.
            return HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bkop_bestnr", bestellnummer)).FirstOrDefault();
        }

        public Bkop SucheOffenenAuftrag(ServerParameter parameter, int keyLief, string beig, int? keyFili)
        {
            // The database filter keeps the supplier's heads with goods-receipt status 0 that are
            // not yet ordered.
            var filter = new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_key_lief", keyLief),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_statuswe", (byte)0),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_bestellt", false)
            };
            // Beig is compared in memory, with null read as empty. The delivery branch must match
            // exactly, so null matches only null. Of several matches, the highest order number
            // wins.
            return HoleAlleFuerFilter(parameter, filter)
                .Where(b => (b.bkop_beig ?? string.Empty) == (beig ?? string.Empty) && b.bkop_key_fili_lieferort == keyFili)
                .OrderByDescending(b => b.bkop_bestnr).FirstOrDefault();
        }

        /// <summary>
        /// The head must not be null; it is changed in place and saved.
        /// </summary>
        public FehlerObjekt MarkiereAlsBestellt(ServerParameter parameter, Bkop bkop)
        {
            bkop.bkop_bestellt = true;
            bkop.bkop_bestelldatum = DatumsBereitsteller.Jetzt();
            bkop.bkop_editdat = DatumsBereitsteller.Jetzt();
            bkop.bkop_editor = parameter.Editor;
            bkop.Status = ElementStatus.Geaendert;
            return Speichere(parameter, bkop);
        }

        public FehlerObjekt AktualisiereMitStatusWeUndAuftragsNrLieferant(ServerParameter parameter, int bestellnummer, byte statusWe, string auftragsNrLieferant, string hinweis)
        {
            Bkop bkop = HoleBkopFuerBestellnummer(parameter, bestellnummer);
            if (bkop == null)
            {
                // A missing head comes back as an error result, not as an exception.
                return new FehlerObjekt("Auftrag " + bestellnummer + " nicht gefunden.");
            }
            bkop.bkop_statuswe = statusWe;
            bkop.bkop_auftrag_lief = auftragsNrLieferant;
            bkop.bkop_hinweis = hinweis;
            bkop.bkop_editdat = DatumsBereitsteller.Jetzt();
            bkop.bkop_editor = parameter.Editor;
            bkop.Status = ElementStatus.Geaendert;
            return Speichere(parameter, bkop);
        }

        public FehlerObjekt AktualisiereBemerkung(ServerParameter parameter, int bestellnummer, string bemerkung)
        {
            Bkop bkop = HoleBkopFuerBestellnummer(parameter, bestellnummer);
            if (bkop == null)
            {
                return new FehlerObjekt("Auftrag " + bestellnummer + " nicht gefunden.");
            }
            bkop.bkop_bemerkung = bemerkung;
            bkop.bkop_editdat = DatumsBereitsteller.Jetzt();
            bkop.bkop_editor = parameter.Editor;
            bkop.Status = ElementStatus.Geaendert;
            return Speichere(parameter, bkop);
        }
    }
}
