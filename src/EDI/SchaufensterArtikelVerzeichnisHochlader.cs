/*
 * Uploads window-display article export directories on top of VerzeichnisHochladerBasis. It
 * differs only in _SetzeEdemFormat, which sets the format code SFEXPORT and sets
 * _DarfMehrfachHochgeladenWerden to true. Its default constructor takes collaborators from the
 * basis and EDI factories.
 */
using ElvoNex.GlobaleDefinitionen.Basis.Backend.Interfaces;
using Implementationen.EDI.Ftp;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Fabriken;

namespace Implementationen.EDI
{
	public class SchaufensterArtikelVerzeichnisHochlader : VerzeichnisHochladerBasis, ISchaufensterArtikelVerzeichnisHochlader
	{
		public SchaufensterArtikelVerzeichnisHochlader()
			: this(BasisFabrik.Invoke().Erzeuge<IVerzeichnisBasisOperationen>(), EdiFabrik.ErzeugeStatisch<ISchaufensterDateiHochlader>(), new EdemImplementation())
		{
		}
		
		public SchaufensterArtikelVerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation)
			: base(verzeichnisBasisOperationen, dateiHochlader, edemImplementation)
		{
		}

		protected override void _SetzeEdemFormat()
		{
			_DarfMehrfachHochgeladenWerden = true;
			_EdemFormat = "SFEXPORT";
		}
	}
}
