/*
 * Merges a freshly read DESADV message into the copy loaded from the database, and returns that
 * database object changed in place. AktualisiereBestehendeDesAdvDaten validates both objects and
 * keeps them in fields for the private helpers. Only when DesAdv.Equals reports a difference does
 * it copy the header data first and then the positions. Positions are paired by EAN and package
 * number: matches are overwritten, unmatched incoming ones are appended, and database positions
 * absent from the incoming message stay as they are. Both fields are overwritten on every call, so
 * an instance carries the state of its last merge.
 */
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using System;
using System.Linq;

namespace Implementationen.EDI
{
    public class DesAdvAbgleicher : IDesAdvAbgleicher
    {
        /// <summary>
        /// Database-side object that receives every change and is returned to the caller, while
        /// _DesAdvAkt below is only read.
        /// </summary>
        private DesAdv _DesAdvDb;
        private DesAdv _DesAdvAkt;

        public DesAdv AktualisiereBestehendeDesAdvDaten(DesAdv desAdvDb, DesAdv desAdvAkt)
        {
            // Runs before the fields are assigned, so a null object, header or position list
            // throws without replacing the state of the previous merge.
            _WurdenGueltigeDesAdvObjekteUebergeben(desAdvDb, desAdvAkt);

            _DesAdvDb = desAdvDb;
            _DesAdvAkt = desAdvAkt;

            // When DesAdv.Equals reports equality, no field is written at all, including the ILN
            // key fields.
            if (_SindDieDatenUnterschiedlich())
            {
                _GleicheDieDatenAb();
            }

            return _DesAdvDb;
        }

        private void _GleicheDieDatenAb()
        {
            _GleicheDieKopfdatenAb();
            _GleicheDiePositionsdatenAb();
        }

        private void _GleicheDiePositionsdatenAb()
        {
            // Each incoming position is checked against the database list, which grows as new
            // positions are appended. If the incoming list holds two entries with the same EAN and
            // package number, the first is added and the second then updates that added copy.
            foreach (var akt in _DesAdvAkt.AuftragsPositionen)
            {
                if (_ExistiertDiePositionBereitsInDerDatenbank(akt))
                {
                    _AktualisierePositionsdaten(akt);
                }
                else
                {
                    _FuegeDieNeuePositionEin(akt);
                }
            }
        }

        private void _FuegeDieNeuePositionEin(Desp akt)
        {
            // Builds a new Desp from the incoming values instead of adding the incoming object
            // itself. Only these seven fields are copied, so any other property of the new
            // position keeps its default.
            _DesAdvDb.AuftragsPositionen.Add(new Desp
            {
                desp_eannr = akt.desp_eannr,
                desp_menge_versand = akt.desp_menge_versand,
                desp_auftragsnummer_kunde = akt.desp_auftragsnummer_kunde,
                desp_auftragsnummer_lieferant = akt.desp_auftragsnummer_lieferant,
                desp_kundenreferenz = akt.desp_kundenreferenz,
                desp_paketnummer = akt.desp_paketnummer,
                desp_status = akt.desp_status
            });
        }

        private void _AktualisierePositionsdaten(Desp akt)
        {
            // Updates every database position with the same EAN and package number, not just the
            // first, so duplicates in the database all receive the same values.
            foreach (var db in _DesAdvDb.AuftragsPositionen.Where(db => _StimmenEanUndPaketNummerUeberein(db, akt)))
            {
                _AktualisierePosition(db, akt);
            }
        }

        private void _AktualisierePosition(Desp db, Desp akt)
        {
            // EAN and package number are not written because they are the matching keys and are
            // already equal.
            db.desp_menge_versand = akt.desp_menge_versand;
            db.desp_auftragsnummer_kunde = akt.desp_auftragsnummer_kunde;
            db.desp_auftragsnummer_lieferant = akt.desp_auftragsnummer_lieferant;
            db.desp_kundenreferenz = akt.desp_kundenreferenz;
            db.desp_status = akt.desp_status;
        }

        private bool _ExistiertDiePositionBereitsInDerDatenbank(Desp akt)
        {
            return _DesAdvDb.AuftragsPositionen.Any(db => _StimmenEanUndPaketNummerUeberein(db, akt));
        }

        private bool _StimmenEanUndPaketNummerUeberein(Desp db, Desp akt)
        {
            // Both values must agree, so the same EAN in a different package counts as a different
            // position and is appended rather than updated.
            return db.desp_eannr == akt.desp_eannr && db.desp_paketnummer == akt.desp_paketnummer;
        }

        private void _GleicheDieKopfdatenAb()
        {
            // These header fields are copied unconditionally. The three ILNs below are handled
            // separately because each one is coupled to a key field.
            _DesAdvDb.AuftragsKopf.desk_dateiname = _DesAdvAkt.AuftragsKopf.desk_dateiname;
            _DesAdvDb.AuftragsKopf.desk_datum_versand = _DesAdvAkt.AuftragsKopf.desk_datum_versand;
            _DesAdvDb.AuftragsKopf.desk_dokument_datum = _DesAdvAkt.AuftragsKopf.desk_dokument_datum;
            _DesAdvDb.AuftragsKopf.desk_iln_kunde = _DesAdvAkt.AuftragsKopf.desk_iln_kunde;
            _DesAdvDb.AuftragsKopf.desk_iln_empfaenger = _DesAdvAkt.AuftragsKopf.desk_iln_empfaenger;
            _DesAdvDb.AuftragsKopf.desk_sendungsnummer = _DesAdvAkt.AuftragsKopf.desk_sendungsnummer;
            _DesAdvDb.AuftragsKopf.desk_auftragsnummer_kunde = _DesAdvAkt.AuftragsKopf.desk_auftragsnummer_kunde;
            _DesAdvDb.AuftragsKopf.desk_auftragsnummer_lieferant = _DesAdvAkt.AuftragsKopf.desk_auftragsnummer_lieferant;
            _DesAdvDb.AuftragsKopf.desk_kundenreferenz = _DesAdvAkt.AuftragsKopf.desk_kundenreferenz;
            _DesAdvDb.AuftragsKopf.desk_pakete = _DesAdvAkt.AuftragsKopf.desk_pakete;
            _DesAdvDb.AuftragsKopf.desk_status = _DesAdvAkt.AuftragsKopf.desk_status;

            // When the delivery location ILN changes, desk_key_fili is set to null rather than
            // taken from the incoming header.
            if (_IstDieIlnDesLieferortesUnterschiedlich())
            {
                _IlnDesLieferortesAbgleichen();
            }

            // For supplier and manufacturer, the ILN and its key are copied together and only when
            // the ILN differs. An unchanged ILN keeps the database key even if the incoming key is
            // different.
            if (_IstDieIlnDesLieferantenUnterschiedlich())
            {
                _DieIlnDesLieferantenAbgleichen();
            }

            if (_IstDieIlnDesHerstellersUnterschiedlich())
            {
                _DieIlnDesHerstellersAbgleichen();
            }
        }

        private void _DieIlnDesHerstellersAbgleichen()
        {
            _DesAdvDb.AuftragsKopf.desk_iln_hersteller = _DesAdvAkt.AuftragsKopf.desk_iln_hersteller;
            _DesAdvDb.AuftragsKopf.desk_key_herst = _DesAdvAkt.AuftragsKopf.desk_key_herst;
        }

        private bool _IstDieIlnDesHerstellersUnterschiedlich()
        {
            return _DesAdvDb.AuftragsKopf.desk_iln_hersteller != _DesAdvAkt.AuftragsKopf.desk_iln_hersteller;
        }

        private void _DieIlnDesLieferantenAbgleichen()
        {
            _DesAdvDb.AuftragsKopf.desk_iln_lieferant = _DesAdvAkt.AuftragsKopf.desk_iln_lieferant;
            _DesAdvDb.AuftragsKopf.desk_key_lief = _DesAdvAkt.AuftragsKopf.desk_key_lief;
        }

        private bool _IstDieIlnDesLieferantenUnterschiedlich()
        {
            return _DesAdvDb.AuftragsKopf.desk_iln_lieferant != _DesAdvAkt.AuftragsKopf.desk_iln_lieferant;
        }

        private void _IlnDesLieferortesAbgleichen()
        {
            _DesAdvDb.AuftragsKopf.desk_iln_lieferort = _DesAdvAkt.AuftragsKopf.desk_iln_lieferort;
            _DesAdvDb.AuftragsKopf.desk_key_fili = null;
        }

        private bool _IstDieIlnDesLieferortesUnterschiedlich()
        {
            return _DesAdvDb.AuftragsKopf.desk_iln_lieferort != _DesAdvAkt.AuftragsKopf.desk_iln_lieferort;
        }

        private bool _SindDieDatenUnterschiedlich()
        {
            return !_DesAdvDb.Equals(_DesAdvAkt);
        }

        private void _WurdenGueltigeDesAdvObjekteUebergeben(DesAdv desAdvDb, DesAdv desAdvAkt)
        {
            // The database object is checked first, so when both objects are invalid the reported
            // error concerns desAdvDb.
            _PruefeDasDesAdvObjektMitDenDatenAusDerDatenbank(desAdvDb);

            _PruefeDasDesAdvObjektMitDenAktuellenDaten(desAdvAkt);
        }

        private static void _PruefeDasDesAdvObjektMitDenAktuellenDaten(DesAdv desAdvAkt)
        {
            if (desAdvAkt == null)
            {
                throw new ArgumentNullException("desAdvAkt");
            }

            if (desAdvAkt.AuftragsKopf == null)
            {
                // A missing header or position list throws NullReferenceException with a resource
                // text, while a null object itself throws ArgumentNullException naming the
                // parameter.
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvAktAuftragsKopfIstNull"]);
            }

            if (desAdvAkt.AuftragsPositionen == null)
            {
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvAktPositionslisteIstNull"]);
            }
        }

        private static void _PruefeDasDesAdvObjektMitDenDatenAusDerDatenbank(DesAdv desAdvDb)
        {
            if (desAdvDb == null)
            {
                throw new ArgumentNullException("desAdvDb");
            }

            if (desAdvDb.AuftragsKopf == null)
            {
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvDbAuftragsKopfIstNull"]);
            }

            if (desAdvDb.AuftragsPositionen == null)
            {
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvDbPositionslisteIstNull"]);
            }
        }
    }
}
