/*
 * Uploads window-display files and adds no behaviour to DateiHochlader. Its constructors only pick
 * defaults: the Edem FTP server configuration, an FTP window-display upload built on that same
 * configuration, and basic directory and file operations.
 */
using ElvoNex.FTP;
using Implementationen.EDI.Ftp;

namespace Implementationen.EDI.Ftp
{
	public class SchaufensterDateiHochlader : DateiHochlader, ISchaufensterDateiHochlader
	{
		public SchaufensterDateiHochlader()
			: this(new EdemFtpServerKonfiguration())
		{
		}
		
		public SchaufensterDateiHochlader(IFtpKonfiguration ftpKonfiguration)
			: this(ftpKonfiguration, new FtpSchaufensterDateiUpload(ftpKonfiguration), new VerzeichnisBasisOperationen(), new DateiBasisOperationen())
		{
		}
		
		public SchaufensterDateiHochlader(IFtpKonfiguration ftpKonfiguration, IFtpDateiUpload ftpDateiUpload, IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiBasisOperationen dateiBasisOperationen)
			: base(ftpKonfiguration, ftpDateiUpload, verzeichnisBasisOperationen, dateiBasisOperationen)
		{
		}
	}
}
