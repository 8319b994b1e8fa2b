/*
 * Splits DispoPlus bookings so that none of them holds two positions with the same PosRef. In a
 * booking with a repeated PosRef, the first position of each PosRef stays put. Every further
 * position moves to a copy of the booking, reusing an earlier copy that lacks that PosRef before
 * making a new one. Copies go into the result as soon as they are made, so they come before their
 * source booking. _Buchung, _NeueBuchungen and the list of handled PosRefs are reset for each
 * booking that is split, and _Buchungen is reset for each Verteile call.
 */
namespace Implementationen.EDI.Edifact.Verarbeitung
{
    using System.Collections.Generic;
    using System.Linq;
    using GlobaleDefinitionen;

    public class DispoPlusBuchungenVerteiler : IDispoPlusBuchungenVerteiler
    {
        private readonly IObjektKopierer _ObjektKopierer;
        private IBuchungDispoPlus _Buchung;
        private IList<IBuchungDispoPlus> _Buchungen;
        private IList<IBuchungDispoPlus> _NeueBuchungen;
        private IList<byte> _ListeBereitsVerteilterGroessen;

        #region public Methods

        public DispoPlusBuchungenVerteiler()
            : this(new ObjektKopierer())
        {
        }

        public DispoPlusBuchungenVerteiler(IObjektKopierer objektKopierer)
        {
            _ObjektKopierer = objektKopierer;
        }
        #endregion
        
        #region public Methods

        public IList<IBuchungDispoPlus> Verteile(IList<IBuchungDispoPlus> buchungen)
        {
            _Buchungen = new List<IBuchungDispoPlus>();
            foreach (var buchung in buchungen)
            {
                if (_EsExistierenMehrerePositionenFuerEineGroesse(buchung.Positionen))
                {
                    _VerteilePositionenAus(buchung);
                }

                // The source booking is added after its copies, which _FuegeNeueBuchungEin has
                // already appended.
                _Buchungen.Add(buchung);
            }

            return _Buchungen;
        }

        #endregion

        #region privates Methods

        private void _VerteilePositionenAus(IBuchungDispoPlus dp)
        {
            _Buchung = dp;

            _NeueBuchungen = new List<IBuchungDispoPlus>();
            _ListeBereitsVerteilterGroessen = new List<byte>();

            var posRefs = _ErmittleGroessenpositionen();

            // Where is lazy, so each count is taken when its PosRef comes up. Moving the positions
            // of one PosRef does not change the count of another.
            var refsMitMehrerenPositionen = posRefs.Where(_EsExistierenMehrerePositionen);

            foreach (var posRef in refsMitMehrerenPositionen)
            {
                _VerteileGroessenpositionenFuer(posRef);
            }
        }

        private void _VerteileGroessenpositionenFuer(byte posRef)
        {
            var positionen = _ErmittleAllePositionenZu(posRef);

            foreach (var pos in positionen)
            {
                // The first position met for a PosRef only marks that PosRef as handled and stays
                // in the source booking.
                if (_GroesseWurdeNochNichtVerteilt(posRef))
                {
                    _ListeBereitsVerteilterGroessen.Add(posRef);
                }
                else
                {
                    _Verteile(pos);
                }
            }
        }
        

        private IList<BuchungDispoPlusPosition> _ErmittleAllePositionenZu(byte posRef)
        {
            // ToList takes a snapshot, so _Verteile can remove positions from the source while the
            // caller is still looping over them.
            return _Buchung.Positionen.Where(x => x.PosRef == posRef).ToList();
        }

        private void _Verteile(BuchungDispoPlusPosition pos)
        {
            // Example with source PosRefs 1,1,1,2,2: for PosRef 1, the second position goes to new
            // copy A, and the third goes to new copy B because A already has a 1. For PosRef 2,
            // the second position goes to A. The source keeps 1 and 2, A holds 1 and 2, and B
            // holds 1.
            var neueBuchung = _ErmittlePassendeBuchungAusBereitsErstelltenBuchungen(pos.PosRef) ?? _ErstelleNeueBuchung();
            neueBuchung.Positionen.Add(pos);

            // Only a freshly made copy is missing from _Buchungen; a reused copy is already in it.
            if (_DieBuchungIstNeu(neueBuchung))
            {
                _FuegeNeueBuchungEin(neueBuchung);
            }

            _Buchung.Positionen.Remove(pos);
        }

        private void _FuegeNeueBuchungEin(IBuchungDispoPlus dp)
        {
            _Buchungen.Add(dp);
            _NeueBuchungen.Add(dp);
        }

        private bool _DieBuchungIstNeu(IBuchungDispoPlus dp)
        {
            return !_Buchungen.Contains(dp);
        }

        private IBuchungDispoPlus _ErstelleNeueBuchung()
        {
            // The cast requires the source to be a BuchungDispoPlus. The copy's positions are
            // replaced by an empty list so it starts with none.
            var neueBuchung = _ObjektKopierer.KopiereObjekt((BuchungDispoPlus) _Buchung);
            neueBuchung.Positionen = new List<BuchungDispoPlusPosition>();

            return neueBuchung;
        }

        private IBuchungDispoPlus _ErmittlePassendeBuchungAusBereitsErstelltenBuchungen(byte posRef)
        {
            // Returns the first copy that has no position with this PosRef yet, or null if every
            // copy has one or no copy exists.
            return _NeueBuchungen.FirstOrDefault(
                    dp => dp.Positionen.All(x => x.PosRef != posRef));
        }

        private bool _GroesseWurdeNochNichtVerteilt(byte posRef)
        {
            return !_ListeBereitsVerteilterGroessen.Contains(posRef);
        }

        private IList<byte> _ErmittleGroessenpositionen()
        {
            return _Buchung.Positionen.Select(x => x.PosRef).Distinct().ToList();
        }

        private bool _EsExistierenMehrerePositionen(byte posRef)
        {
            return _Buchung.Positionen.Count(x => x.PosRef == posRef) > 1;
        }

        private bool _EsExistierenMehrerePositionenFuerEineGroesse(IEnumerable<IBuchungDispoPlusPosition> positionen)
        {
            // True when any PosRef appears in more than one position.
            return positionen
                .GroupBy(x => x.PosRef)
                .Select(x => new
                {
                    PosRef = x.Key,
                    Count = x.Count()
                })
                .OrderByDescending(x => x.PosRef)
                .Any(y => y.Count > 1);
        }
        #endregion
    }
}
