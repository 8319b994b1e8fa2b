/*
 * Saves the attachments of already fetched mails into a folder, keeping only those whose names
 * pass two filters: an optional extension that must end the name, and an optional list of
 * '#'-separated name prefixes. SpeichereDieAnhaenge first checks the mails and settings and stores
 * them in fields, then builds the prefix list, then walks the mails and their attachments. Every
 * helper reads those fields, so the public method must run first. One IIposFileInfo instance is
 * re-initialised for each attachment, and any file already at the target path is deleted before
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElvoNex;

namespace Implementationen
{
    public class AnhangSpeicherer : IAnhangSpeicherer
    {
        private AbrufParameter _AbrufParameter;
        /// <summary>
        /// Reused for every saved attachment; Initialisiere re-points it at the next target path
        /// before Exists, Delete or Save are called.
        /// </summary>
        private readonly IIposFileInfo _IposFileInfo;
        private Dictionary<int, IIposMessage> _Mails;
        private string _Nachricht;
        private List<string> _SuchDatinamen;

        public AnhangSpeicherer()
            : this(new IposFileInfo())
        {
        }

        public AnhangSpeicherer(IIposFileInfo iposFileInfo)
        {
            _IposFileInfo = iposFileInfo;
        }

        public string SpeichereDieAnhaenge(Dictionary<int, IIposMessage> mails, AbrufParameter abrufParameter)
        {
            _Nachricht = string.Empty;
            // Must come before _ErstelleSuchdateinamenListe, which reads the _AbrufParameter set
            // here.
            _PruefeParameter(mails, abrufParameter);
            _ErstelleSuchdateinamenListe();
            if (_Mails.Count == 0)
            {
                return string.Empty;
            }
            var spAnzahl = 0;
            // Keys are expected to run from 1 to Count, as EmailHoler stores POP3 message numbers
            // starting at 1. Mails are handled in that order, so when two saved attachments share
            // a name, the one handled later overwrites the earlier file.
            for (int i = 1; i <= _Mails.Count; i++)
            {
                var mail = _Mails[i];
                var anhaenge = mail.FindAllAttachments();
                if (_HatDieMailAnhaenge(anhaenge))
                {
                    spAnzahl += _SpeichereAlleAnhaenge(anhaenge);
                }
            }
            LogSchreiber.SchreibeLogEintrag(LogLevel.Debug, $"{spAnzahl} Anhänge gespeichert.", "Email", "IPOS");
            return _Nachricht;
        }

        private bool _HatDieMailAnhaenge(List<IIposMessagePart> liste)
        {
            return liste != null && (liste.Count > 0);
        }

        private void _ErstelleSuchdateinamenListe()
        {
            _SuchDatinamen = new List<string>();
            string dateinamenString = _AbrufParameter.SuchDateinamen;
            if (string.IsNullOrWhiteSpace(dateinamenString))
            {
                return;
            }
            // Splits on '#' and trims each piece; "ARTIKELNEU#TOFBUG#" yields "ARTIKELNEU" and
            // "TOFBUG". Empty pieces are dropped, because IndexOf("") returns 0 for every name.
            while (true)
            {
                int pos = dateinamenString.IndexOf("#", StringComparison.Ordinal);
                if (pos == -1)
                {
                    _SuchDatinamen.Add(dateinamenString.Trim());
                    break;
                }
                // pos++ cuts the piece before '#' and then moves past the '#'; for "A#B", pos 1
                // gives "A" and leaves the rest "B".
                var dateiname = dateinamenString.Substring(0, pos++);
                _SuchDatinamen.Add(dateiname.Trim());
                dateinamenString = dateinamenString.Substring(pos);
            }
            _SuchDatinamen.RemoveAll(string.IsNullOrEmpty);
        }

        private int _SpeichereAlleAnhaenge(IEnumerable<IIposMessagePart> liste)
        {
            var spAnzahl = 0;
            foreach (var teil in liste)
            {
                if (!_SollAnhangGespeichertWerden(teil))
                {
                    continue;
                }
                _AnhangSpeichern(teil);
                spAnzahl++;
            }
            return spAnzahl;
        }

        private void _AnhangSpeichern(IIposMessagePart anhang)
        {
            _IposFileInfo.Initialisiere(anhang.FileName, _AbrufParameter.AnhangVerzeichnis);
            // Deleting first means an attachment whose name matches an existing file replaces it.
            if (_IposFileInfo.Exists)
            {
                _IposFileInfo.Delete();
            }
            anhang.Save(_IposFileInfo);
        }

        private bool _SollAnhangGespeichertWerden(IIposMessagePart anhang)
        {
            // Both filters must pass. With DateiErweiterung ".cml" and prefixes ARTIKELNEU and
            // TOFBUG, "artikelneu_1.CML" is saved but "x_ARTIKELNEU.cml" is not, since the prefix
            // must sit at index 0.
            return _PruefeDateinamenErweiterung(anhang) && _PruefesuchDateinamen(anhang);
        }

        private bool _PruefeDateinamenErweiterung(IIposMessagePart anhang)
        {
            // Never null here, because _PruefeParameter replaced null with the empty string.
            var dateiErweiterung = _AbrufParameter.DateiErweiterung.Trim();
            if (string.IsNullOrWhiteSpace(dateiErweiterung))
            {
                return true;
            }
            // Checks that the extension's last occurrence ends the name; for "a.cml" with ".cml",
            // vgl = 5 - 4 = 1 and LastIndexOf returns 1. A name shorter than the extension fails.
            var suchPos = dateiErweiterung.Trim().Length;
            var dateiName = anhang.FileName.Trim();
            var vgl = dateiName.Length - suchPos;
            return vgl >= 0 && dateiName.LastIndexOf(dateiErweiterung.Trim(), StringComparison.CurrentCultureIgnoreCase) == vgl;
        }

        private bool _PruefesuchDateinamen(IIposMessagePart anhang)
        {
            // An empty prefix list, from a blank SuchDateinamen, lets every name through.
            if ((_SuchDatinamen == null) || !_SuchDatinamen.Any())
            {
                return true;
            }
            return _SuchDatinamen.Any(name => anhang.FileName.Trim().IndexOf(name.Trim(), StringComparison.CurrentCultureIgnoreCase) == 0);
        }

        private void _PruefeParameter(Dictionary<int, IIposMessage> mails, AbrufParameter abrufParameter)
        {
            if (mails == null)
            {
                throw new ArgumentNullException(nameof(mails));
            }
            if (abrufParameter == null)
            {
                throw new ArgumentNullException(nameof(abrufParameter));
            }
            _AbrufParameter = abrufParameter;
            _Mails = mails;
            // Null strings become empty so the later Trim calls cannot throw; this writes into the
            // caller's AbrufParameter object.
            if (string.IsNullOrEmpty(_AbrufParameter.DateiErweiterung))
            {
                _AbrufParameter.DateiErweiterung = string.Empty;
            }
            if (string.IsNullOrEmpty(_AbrufParameter.SuchDateinamen))
            {
                _AbrufParameter.SuchDateinamen = string.Empty;
            }
        }
    }
}
