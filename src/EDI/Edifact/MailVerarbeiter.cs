/*
 * Fetches mail attachments for every configured mail account. RufeMailsVonServerAb checks and
 * stores the paths and loads all mail settings. For each setting it builds an attachment directory
 * and an XML parameter string, and hands that string to the email client. The per-mail values live
 * in instance fields (_Anhangverzeichnis, _ParameterString) that each mail overwrites, so these
 * steps must run in this order. Errors are collected into one FehlerObjekt, and a failing mail
 * does not stop the loop.
 */
namespace Implementationen.EDI.Edifact
{
	using System;
	using System.Linq;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using System.Text;
	using System.Xml;

	using GlobaleDefinitionen;

	[ServiceBehavior(IncludeExceptionDetailInFaults = false)]
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class MailVerarbeiter : IMailVerarbeiter
	{

		private readonly IMailService _MailImplementation;
		private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
		private readonly IEmailClient _EmailClient;

		private FehlerObjekt _FehlerObjekt;
		private ServerParameter _ServerParameter;
		private string _Anhangverzeichnis;
		private string _Basisverzeichnis;
		private string _Invverzeichnis;
		private System.Collections.ObjectModel.ObservableCollection<Mail> _Mails;
		protected string _ParameterString;

		private readonly int _Timeout;

		public MailVerarbeiter() : this(new VerzeichnisBasisOperationen(), new MailImplementation(), new EmailClient())
		{
		}

		public MailVerarbeiter(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IMailService mailImplementation,
			IEmailClient emailClient)
		{
			_VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
			_MailImplementation = mailImplementation;
			_EmailClient = emailClient;

			// Written into the XML parameters as the Timeout element for every download.
			_Timeout = 300;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public FehlerObjekt RufeMailsVonServerAb(ServerParameter serverParameter, string basispfad, string invpfad)
		{
			_PruefeParameter(serverParameter, basispfad, invpfad);

			_BereiteDownloadsVor();
			// Without any mail settings nothing is downloaded, and only that error is returned.
			if (_FehlerObjekt.HatFehler())
			{
				return _FehlerObjekt;
			}

			foreach (var mail in _Mails)
			{
				var fehler = _ErstelleParameterStringAus(mail);
				// When a mail's directory or parameter string could not be built, its error is
				// added, that mail is skipped and the loop goes on with the next one.
				if (fehler.HatFehler())
				{
					_FehlerObjekt.AddRange(fehler);
				}
				else
				{
					_FuehreDownloadsDurch();
				}
			}

			return _FehlerObjekt;
		}

		private void _FuehreDownloadsDurch()
		{
			var fehler = _EmailClient.RufeMailsMitAnhaengenAb(_ParameterString);
			// The client reports failure as returned text, so null or whitespace counts as
			// success.
			if (!string.IsNullOrWhiteSpace(fehler))
			{
				_FehlerObjekt.Add(fehler);
			}
		}

		private void _BereiteDownloadsVor()
		{
			// Created fresh here, so errors from an earlier call on the same instance are not
			// carried over.
			_FehlerObjekt = new FehlerObjekt();

			_Mails = _MailImplementation.HoleAlle(_ServerParameter);
			if (_Mails != null && _Mails.Any())
			{
				return;
			}
			_FehlerObjekt.Add("Keine MailEinstellungen vorhanden!");
		}

		private FehlerObjekt _ErstelleParameterStringAus(Mail einstellung)
		{
			// Reset first so that the whitespace check below sees only the string built for this
			// mail.
			_ParameterString = string.Empty;
			var fehlerObjekt = new FehlerObjekt();
			try
			{
				// Must run before the XML is built, because the XML carries _Anhangverzeichnis;
				// the directory is created if it is missing.
				_ErstelleAnhangVerzeichnis(einstellung);
				if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(_Anhangverzeichnis))
				{
					_VerzeichnisBasisOperationen.ErstelleVerzeichnis(_Anhangverzeichnis);
				}

				_ErstelleParameterString(einstellung);
				if (string.IsNullOrWhiteSpace(_ParameterString))
				{
					fehlerObjekt.Add("Es wurde kein ParameterString für den Mailabruf erstellt!");
				}
			}
			catch (Exception ex)
			{
				fehlerObjekt.Add(ex.Message);
			}

			return fehlerObjekt;
		}

		private void _ErstelleAnhangVerzeichnis(Mail einstellung)
		{
			// The mail id is left-padded to four digits to name a subfolder: id 7 gives "0007",
			// while 12345 stays "12345" because PadLeft never cuts. The final path is basispfad,
			// then that folder, then invpfad.
			var pfad = einstellung.mail_mail.ToString().PadLeft(4, '0');
			var kombiBasisPfad = _VerzeichnisBasisOperationen.Combine(_Basisverzeichnis, pfad);

			_Anhangverzeichnis = _VerzeichnisBasisOperationen.Combine(kombiBasisPfad, _Invverzeichnis);
		}

		private void _ErstelleParameterString(Mail einstellung)
		{
			var xml = _ErstelleXmlAusEinstellungen(einstellung);

			var temp = new StringBuilder();
			using (var writer = XmlWriter.Create(temp))
			{
				xml.WriteTo(writer);
				// Flushed before the StringBuilder is read, so that it holds the complete XML.
				writer.Flush();
				_ParameterString = temp.ToString();
			}
		}

		private XmlDocument _ErstelleXmlAusEinstellungen(Mail einstellung)
		{
			var xml = new XmlDocument();
			var xmlElementVater = xml.CreateElement("parameter");
			XmlHelper.WriteInt(xmlElementVater, "Timeout", _Timeout);
			XmlHelper.WriteString(xmlElementVater, "Server", einstellung.mail_server);
			XmlHelper.WriteString(xmlElementVater, "User", einstellung.mail_login);
			XmlHelper.WriteString(xmlElementVater, "Pw", einstellung.mail_password);
			XmlHelper.WriteBool(xmlElementVater, "MailsLoeschen", einstellung.mail_loeschen);
			XmlHelper.WriteBool(xmlElementVater, "Ssl", einstellung.mail_ssl);
			XmlHelper.WriteString(xmlElementVater, "AnhangVerzeichnis", _Anhangverzeichnis);
			XmlHelper.WriteString(xmlElementVater, "DateiErweiterung", einstellung.mail_dateiextension);
			XmlHelper.WriteString(xmlElementVater, "SuchDateinamen", einstellung.mail_dateifilter);
			xml.AppendChild(xmlElementVater);

			return xml;
		}

		private void _PruefeParameter(ServerParameter serverParameter, string basispfad, string invpfad)
		{
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			// Whitespace-only paths are rejected as well, with the same ArgumentNullException as
			// null.
			if (string.IsNullOrWhiteSpace(basispfad))
			{
				throw new ArgumentNullException("basispfad");
			}
			if (string.IsNullOrWhiteSpace(invpfad))
			{
				throw new ArgumentNullException("invpfad");
			}

			_ServerParameter = serverParameter;
			_Basisverzeichnis = basispfad;
			_Invverzeichnis = invpfad;
		}

	}
}
