/*
 * Configures dbo.Sp_update_attr_stkz for SpAusfuehrerBasis. The string input is passed as the
 * temporary table name, together with the client and editor from ServerParameter, and each call
 * yields a fresh StkzErgebnis.
 */
using System.Data;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class SpAusfuehrerSortimentskennzeichenAktualisierer : SpAusfuehrerBasis<string, StkzErgebnis>, ISpAusfuehrerSortimentskennzeichenAktualisierer
	{
		protected override void _SetzeSpAufruf()
		{
			_SpAufruf = "dbo.Sp_update_attr_stkz";
		}

		protected override IDataParameter[] _ErzeugeParameter(ServerParameter serverParameter, string stkzparameter)
		{
			// Exactly three parameters are built, named as the procedure expects them; the string
			// argument goes into @vcTempTableName unchanged.
			return new IDataParameter[3]
			{
				_Abfrage.ErzeugeParameter("@vcTempTableName", stkzparameter),
				_Abfrage.ErzeugeParameter("@viMandant", serverParameter.Mandant),
				_Abfrage.ErzeugeParameter("@viEditor", serverParameter.Editor)
			};
		}

		protected override StkzErgebnis _ErzeugeRueckgabewert()
		{
			return new StkzErgebnis();
		}
	}
}
