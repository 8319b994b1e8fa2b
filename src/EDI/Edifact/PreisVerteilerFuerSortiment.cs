/*
 * Splits an assortment's total price over its sizes into per-unit prices keyed by each size's Key.
 * Every size except the last gets the rounded average, and the last absorbs the rounding
 * remainder.
 */
using System;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
	public class PreisVerteilerFuerSortiment<T1> : IPreisVerteilerFuerSortiment<T1> where T1 : IGroessenposition
	{
		private decimal _GesamtPreise;
		private int _Gesamtmenge;
		private IList<T1> _Groessen;
		private Dictionary<int, decimal> _Preise;

		public Dictionary<int, decimal> BerechneEinzelPreise(decimal gesamtPreis, int gesamtmenge, IList<T1> groessen)
		{
			_GesamtPreise = gesamtPreis;
			_Gesamtmenge = gesamtmenge;
			_Groessen = groessen;
			return _VerteilePreise();
		}

		private Dictionary<int, decimal> _VerteilePreise()
		{
			_Preise = new Dictionary<int, decimal>();
			// Example: total 10.00, quantity 3, sizes with quantities 2 then 1. The average is
			// 3.33, the first size gets 3.33 (sum 6.66), and the last gets (10.00 - 6.66) / 1 =
			// 3.34. A zero total quantity throws DivideByZeroException, and duplicate keys make
			// Add throw.
			decimal durchschnittsPreis = Math.Round(_GesamtPreise/_Gesamtmenge, 2);
			decimal summe = 0.00m;

			for (int i = 0; i < _Groessen.Count; i++)
			{
				_Preise.Add(_Groessen[i].Key, i == _Groessen.Count - 1 ? _BerechneDenPreisFuerDieLetztePosition(summe, i) : durchschnittsPreis);
				summe = summe + _Groessen[i].Menge * durchschnittsPreis;
			}

			return _Preise;
		}

		private decimal _BerechneDenPreisFuerDieLetztePosition(decimal summe, int i)
		{
			return Math.Round((_GesamtPreise - summe) / _Groessen[i].Menge, 2);
		}
	}
}
