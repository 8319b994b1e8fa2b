/*
 * Runs a prepared action on a BackgroundWorker while the calling thread waits in one-second steps,
 * up to _MaximaleDauer steps, raising OnMeldeAktivitaet with the step count each time. A derived
 * class sets _Aktion and resets _Ergebnis and _AktionIstAbbruch, then calls
 * _FuehreDieAktuelleAktionDurch; the completion handler clears _AktionAktiv, which ends the wait.
 * When the limit is reached, the abort path waits once more and requests cancellation. If the
 * action still has not finished and nothing has been stored, it puts a timeout error XML into
 * _Ergebnis. _ErstelleAus turns the parameter XML into an AbrufParameter and sets the limit.
 */
using System;
using System.ComponentModel;
using System.Xml;

using ElvoNex;

namespace Implementationen
{
    public class EmailClientBasis : IEmailClientBasis
    {
        protected string _Ergebnis;
        /// <summary>
        /// Written by the completion handler and read by the waiting loop.
        /// </summary>
        protected bool _AktionAktiv;
        protected bool _AbbruchAktiv;
        protected bool _AktionIstAbbruch;
        protected int _MaximaleDauer;
        protected BackgroundWorker _Durchfuehrer;
        protected DoWorkEventHandler _Aktion;
        public delegate void InformiereAufrufer(int status);
        public event InformiereAufrufer OnMeldeAktivitaet;

        protected void _PruefeUndSetzeParameter(string parameterString)
        {
            if (string.IsNullOrEmpty(parameterString))
            {
                throw new ArgumentNullException(nameof(parameterString));
            }
        }

        protected XmlElement _ErzeugeXmlElementAus(string parameterstring)
        {
            if (string.IsNullOrEmpty(parameterstring))
            {
                return null;
            }
            // A null XmlResolver keeps LoadXml from resolving external entities or DTDs.
            var doc = new XmlDocument {XmlResolver = null};
            doc.LoadXml(parameterstring);
            return doc.DocumentElement;
        }

        protected AbrufParameter _ErstelleAus(XmlElement parameter)
        {
            // Timeout is in seconds, because each wait step sleeps 1000 ms; the default 300 allows
            // about five minutes.
            _MaximaleDauer = XmlHelper.ReadInt(parameter, "Timeout", 300);
            // The port is not read from the XML: Ssl true gives 995, otherwise 110, the standard
            // POP3S and POP3 ports.
            var defaultPort = XmlHelper.ReadBool(parameter, "Ssl", false) ? 995 : 110;
            return new AbrufParameter
            {
                Server = XmlHelper.ReadString(parameter, "Server"),
                User = XmlHelper.ReadString(parameter, "User"),
                Pw = XmlHelper.ReadString(parameter, "Pw"),
                MailsLoeschen = XmlHelper.ReadBool(parameter, "MailsLoeschen", false),
                Ssl = XmlHelper.ReadBool(parameter, "Ssl", false),
                Port = defaultPort,
                AnhangVerzeichnis = XmlHelper.ReadString(parameter, "AnhangVerzeichnis"),
                DateiErweiterung = XmlHelper.ReadString(parameter, "DateiErweiterung"),
                SuchDateinamen = XmlHelper.ReadString(parameter, "SuchDateinamen")
            };
        }

        protected void _FuehreDieAktuelleAktionDurch()
        {
            _StarteAktion();
            _WarteBisDieAktionBeendetWird();
        }

        private void _StarteAktion()
        {
            _Durchfuehrer = new BackgroundWorker {WorkerSupportsCancellation = true};
            _Durchfuehrer.DoWork += _Aktion;
            _Durchfuehrer.RunWorkerCompleted += _AktionWurdeBeendet;
            // Set before the start, so a quick action's end cannot be overwritten.
            _AktionAktiv = true;
            _Durchfuehrer.RunWorkerAsync();
        }

        private void _WarteBisDieAktionBeendetWird()
        {
            var durchlauf = 0;
            LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"_AktionAktiv {_AktionAktiv}, Durchlauf {durchlauf}, _MaximaleDauer {_MaximaleDauer} ", "Email", "IPOS");
            // With a timeout of 0 the loop never runs, so durchlauf 0 >= 0 holds and the abort
            // path starts at once.
            while (_AktionAktiv && (durchlauf < _MaximaleDauer))
            {
                System.Threading.Thread.Sleep(1000);
                _MeldeAktivitaet(durchlauf++);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"_AktionAktiv {_AktionAktiv}, Durchlauf {durchlauf}, _MaximaleDauer {_MaximaleDauer} ", "Email", "IPOS");
            }
            // On timeout the result is cleared and a second wait of up to _MaximaleDauer seconds
            // for the action's end follows.
            if ((durchlauf >= _MaximaleDauer) && !_AktionIstAbbruch)
            {
                _BrichDieAktionAb();
            }
        }

        private void _BrichDieAktionAb()
        {
            _AktionIstAbbruch = true;
            _Ergebnis = string.Empty;
            LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"Aktion wird abgebrochen!", "Email", "IPOS");
            _WarteBisDerAbbruchBeendetWird();
        }

        private void _MeldeAktivitaet(int i)
        {
            try
            {
                // Exceptions from a subscriber are only logged, so the wait loop keeps running.
                OnMeldeAktivitaet?.Invoke(i);
            }
            catch (Exception exception)
            {
                LogSchreiber.SchreibeException(LogLevel.Error, exception, $"Fehler bei _MeldeAktivitaet{i}", "Email");
            }
        }

        private void _AktionWurdeBeendet(object sender, RunWorkerCompletedEventArgs e)
        {
            // Also clears _AbbruchAktiv, which ends the second wait in
            // _WarteBisDerAbbruchBeendetWird.
            _AktionAktiv = false;
            _AbbruchAktiv = false;
            // Unhooks both handlers so the finished worker no longer refers to this object's
            // methods.
            _Durchfuehrer.RunWorkerCompleted -= _AktionWurdeBeendet;
            _Durchfuehrer.DoWork -= _Aktion;
            LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, "Aktion wurde Beendet", "EMail", "IPOS");
        }

        private void _WarteBisDerAbbruchBeendetWird()
        {
            _AbbruchAktiv = true;
            var durchlauf = 0;
            // _AktionWurdeBeendet clears _AbbruchAktiv, so this loop ends when the action ends or
            // after a second full timeout.
            while (_AbbruchAktiv && (durchlauf < _MaximaleDauer))
            {
                System.Threading.Thread.Sleep(1000);
                _MeldeAktivitaet(durchlauf++);
            }
            if (_Durchfuehrer.IsBusy)
            {
                // CancelAsync only sets CancellationPending; the work stops early only if the
                // _Aktion code checks that flag.
                _Durchfuehrer.CancelAsync();
            }
            // The timeout error is set only when the second wait also ran out, the action has not
            // finished and no result was stored meanwhile. With a timeout of 300, that takes about
            // ten minutes in all.
            if ((durchlauf >= _MaximaleDauer) && _AbbruchAktiv && string.IsNullOrEmpty(_Ergebnis))
            {
                _Ergebnis =
                    "<ergebnis><erfolg>false</erfolg><fehlercode>108</fehlercode><fehlertext>Der Abruf wurde wegen einem Timeout abgebrochen.</fehlertext></ergebnis>";
            }
        }
    }
}
