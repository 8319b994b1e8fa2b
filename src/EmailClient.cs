using System;
using System.Runtime.InteropServices;

using ElvoNex;

namespace Implementationen
{
    /// <summary>
    ///     Klasse für den Emailabruf.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IInformierer))]
    [ProgId("ElvoNex.InterOp.Email")]
    public class EmailClient : EmailClientBasis, IEmailClient
    {
        /// <summary>
        ///     Ruft die Mails mit Anhängen ab. Der Abruf läuft im Hintergrund, auf sein Ende wird bis zum Timeout gewartet.
        /// </summary>
        /// <param name="parameterString">
        ///     <para>"<parameter>"+</para>
        ///     <para>" <server>203.0.113.10</server>"+</para>
        ///     <para>" <user>postfach@mail.example</user>"+</para>
        ///     <para>" <pw>PASSWORD</pw>"+</para>
        ///     <para>" <ssl>false</ssl>"+</para>
        ///     <para>" <mailsLoeschen>false</mailsLoeschen>"+</para>
        ///     <para>" <anhangVerzeichnis>\\fileserver.example\ebusiness\test</anhangVerzeichnis>"+</para>
        ///     <para>" <dateiErweiterung>.cml</dateiErweiterung>"+</para>
        ///     <para>" <suchDateinamen>ARTIKELNEU#TOFBUG#</suchDateinamen>"+</para>
        ///     <para>" <timeout>300</timeout>"+</para>
        ///     <para>"</parameter>"</para>
        /// </param>
        /// <returns>
        ///     Die Meldung des Abrufs; leer, wenn kein Fehler auftrat.
        /// </returns>
        /// <remarks>xml Dokument wird erfordert</remarks>
        public string RufeMailsMitAnhaengenAb(string parameterString)
        {
            _PruefeUndSetzeParameter(parameterString);
            _AktionIstAbbruch = false;
            _Ergebnis = string.Empty;
            // Fails with an XmlException on malformed input; the element names must match those
            // read by _ErstelleAus.
            var parameter = _ErstelleAus(_ErzeugeXmlElementAus(parameterString));
            // The result is written from the worker thread and read after the wait ends.
            _Aktion = delegate
                      {
                          _Ergebnis = _RufeMailsMitAnhaengenAb(parameter);
                      };
            _FuehreDieAktuelleAktionDurch();
            return _Ergebnis;
        }

        /// <summary>
        /// Every exception is turned into a message, so the COM caller receives a string instead of
        /// an exception.
        /// </summary>
        private string _RufeMailsMitAnhaengenAb(AbrufParameter abrufParameter)
        {
            string ergebnis;
            try
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"RufeMailsMitAnhaengenAb Start", "Email", "IPOS");
                var abrufer = new EmailAbruf();
                ergebnis = abrufer.RufAnhaengeAb(abrufParameter);
            }
            catch (Exception exception)
            {
                ergebnis = $"Fehler beim EMailAbruf mit Anhängen\r\n{exception.Message}";
            }
            LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"RufeMailsMitAnhaengenAb Ende: {ergebnis}", "Email", "IPOS");
            return ergebnis;
        }
    }
}
