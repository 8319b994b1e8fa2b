/*
 * Result type for the procedure call, holding the booking error as a settable FehlerObjekt.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{

	public class StkzErgebnis : IBuchungsergebnis
	{
		public FehlerObjekt Buchungsfehler { get; set; }
	}
}
