/*
 * Creates BuchungDispoMinus bookings from the Groessen and Sortimente lists, which must be set
 * before use, as must ServerParameter. ErweitereBuchungenUm reuses a booking from a list when its
 * KeyAgru, KeyAaus and KeyFili match the given Bpag, or builds a new one, and appends one position
 * with the given quantity. ErstelleDispoMinusFuer builds a booking for a Bpar. It adds a position
 * for each matching Groessen entry whose bpag_menge minus bpag_eing_menge is at least the
 * Sortimente quantity times diff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
	public class DispoMinusBuchungErsteller
	{
    public IList<Bpag> Groessen { get; set; }
    public IList<Bafs> Sortimente { get; set; }

    public ServerParameter ServerParameter { get; set; }

    /// <summary>
    /// A newly created booking is returned but not inserted into buchungen, so adding it is left to
    /// the caller.
    /// </summary>
    public BuchungDispoMinus ErweitereBuchungenUm(IList<IBuchung> buchungen, string bkopAuftragsnr, Bpag groesse, int menge)
    {
      var buchungDispoMinus = HoleDispoMinusBuchung(buchungen, bkopAuftragsnr, groesse);

      var erstelleNeueDispoMinusPos = ErstelleNeueDispoMinusPos(groesse, menge);
      buchungDispoMinus.Positionen.Add(erstelleNeueDispoMinusPos);

      return buchungDispoMinus;
    }

	  public BuchungDispoMinus HoleDispoMinusBuchung(IList<IBuchung> buchungen, string bkopAuftragsnr, Bpag groesse)
    {
      var neueDispoMinus = ErstelleNeueDispoMinus(bkopAuftragsnr, groesse);
      
      foreach (var buchung in buchungen)
      {
        // Exact type comparison: instances of subclasses of BuchungDispoMinus are skipped.
        if (typeof(BuchungDispoMinus) != buchung.GetType())
          continue;

        var dispoMinus = (BuchungDispoMinus)buchung;
        if (!(dispoMinus.KeyAgru == groesse.bpag_key_agru && dispoMinus.KeyAaus == groesse.bpag_key_aaus && dispoMinus.KeyFili == groesse.bpag_key_fili))
          continue;

        return dispoMinus;
      }

	    // With no match on all three keys, the booking built above is returned, still without
	    // positions.
	    return neueDispoMinus;
	  }

    public BuchungDispoMinusPosition ErstelleNeueDispoMinusPos(Bpag groesse, int menge)
    {
      return new BuchungDispoMinusPosition
      {
        Menge = menge,
        PosRef = groesse.bpag_pos_ref,
        Bestellnummer = groesse.bpag_bestnr,
        LaufendeNummer = (int)groesse.bpag_lfd_nr
      };
    }

    public BuchungDispoMinus ErstelleNeueDispoMinus(string bkopAuftragsnr, Bpag groesse)
    {
      var buchung = new BuchungDispoMinus
      {
        Parameter = ServerParameter,
        Buchungsdatum = _AktuellesDatum(),
        Memo = string.Format("Geänderte Position aus OrderChange für Auftrag {0}", bkopAuftragsnr),
        KeyAgru = groesse.bpag_key_agru,
        KeyAaus = groesse.bpag_key_aaus,
        KeyFili = groesse.bpag_key_fili,
        Positionen = new List<BuchungDispoMinusPosition>()
      };
      return buchung;
    }

		public IBuchung ErstelleDispoMinusFuer(Bpar auftrag, int diff)
		{
			// With no matching Groessen entries, KeyFili stays 0 and the booking gets no
			// positions; otherwise KeyFili comes from the first match only.
			int filialkey = 0;
			// _HoleGroessenFuer returns a deferred query, so Any, First and the loop in
			// _ErstellePositionen each re-run it against Groessen.
			var groessen = _HoleGroessenFuer(auftrag);
			
			if (groessen.Any())
				filialkey = groessen.First().bpag_key_fili;

			// A missing bpar_fs_nr is stored as FsNummer 0.
			var buchung = new BuchungDispoMinus
				{
					Parameter = ServerParameter,
					Buchungsdatum = _AktuellesDatum(),
					KeyAgru = auftrag.bpar_key_agru,
					KeyAaus = auftrag.bpar_key_aaus,
					KeyFili = filialkey,
					FsAnzahl = diff,
					FsEan = auftrag.bpar_fs_eannr,
					FsName = auftrag.bpar_fs_name,
					FsNummer = auftrag.bpar_fs_nr ?? 0,
          Positionen = new List<BuchungDispoMinusPosition>()
				};

			_ErstellePositionen(diff, groessen, buchung);

			return buchung;
		}

		private void _ErstellePositionen(int diff, IEnumerable<Bpag> groessen, BuchungDispoMinus buchung)
		{
			foreach (var groesse in groessen)
				_ErstellePosition(diff, groesse, buchung);
		}

		private void _ErstellePosition(int diff, Bpag groesse, BuchungDispoMinus buchung)
		{
			// Example: bpag_menge 10 and bpag_eing_menge 4 leave 6. With bafs_menge 2 and diff 3,
			// menge is 6 and dispoMenge is 0, so a position with Menge 6 is added. With diff 4,
			// menge is 8, dispoMenge is -2 and no position is added. The stored Menge is menge,
			// not dispoMenge.
			int menge = _HoleSortimentsMenge(diff, groesse);
			var eingeCheckteMenge = groesse.bpag_menge - (groesse.bpag_eing_menge ?? 0);
			var dispoMenge = (int)eingeCheckteMenge - menge;

			if (dispoMenge < 0)
				return;

			buchung.Positionen.Add(new BuchungDispoMinusPosition
				{
					Bestellnummer = groesse.bpag_bestnr,
					LaufendeNummer = (int)groesse.bpag_lfd_nr,
					Menge = menge,
					PosRef = groesse.bpag_pos_ref
				});
		}

		protected IEnumerable<Bpag> _HoleGroessenFuer(Bpar auftrag)
		{
			return Groessen.Where(g =>
                           g.bpag_bestnr == auftrag.bpar_bestnr && g.bpag_lfd_nr == auftrag.bpar_lfd_nr);
		}

    protected int _HoleSortimentsMenge(int diff, Bpag groesse)
    {
      var sortiment = _HoleSortimentZurGroesse(groesse);

      return _ErmittleSortimentsMenge(sortiment, diff);
    }

    private Bafs _HoleSortimentZurGroesse(Bpag bpag)
    {
      // Returns the first Sortimente entry matching bestnr, key_agru, pos_ref and lfd_nr, or null
      // if none matches.
      return Sortimente.FirstOrDefault(m =>
                                       m.bafs_bestnr == bpag.bpag_bestnr && m.bafs_key_agru == bpag.bpag_key_agru && m.bafs_pos_ref == bpag.bpag_pos_ref && m.bafs_lfd_nr == bpag.bpag_lfd_nr);
    }

	  private int _ErmittleSortimentsMenge(Bafs sortiment, int diff)
	  {
		  // Without a matching Sortimente entry the quantity is 0, so a position with Menge 0 is
		  // still added whenever bpag_menge minus bpag_eing_menge is not negative.
		  if (sortiment == null)
			  return 0;

			// A null bafs_menge counts as 0, giving Menge 0 regardless of diff.
			return (int)(sortiment.bafs_menge ?? 0) * diff;
	  }

	  internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;
	}
}
