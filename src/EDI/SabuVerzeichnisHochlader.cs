using System;
using System.Collections.Generic;
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Fabriken;
using BasisFabrik = GlobaleDefinitionen.Fabriken.BasisFabrik;

namespace Implementationen.EDI
{
    /// <summary>
    /// Adds a task to the configuration lookup and lets the caller switch off archiving per run.
    /// </summary>
    public class SabuDateiHochlader : DateiHochlader, ISabuDateiHochlader
    {
        private Tasks _Task;

        /// <summary>
        /// This defaults to false, so until it is set, uploaded files stay in the source folder.
        /// </summary>
        public bool DateiInOldVerzeichnisVerschieben { private get; set; }

        public void SetzeTask(Tasks task)
        {
            _Task = task;
        }

        public void SetzeOldVerzeichnisZurueck()
        {
            OldVerzeichnis = string.Empty;
        }

        protected override void _SetzeKonfiguration()
        {
            _Konfiguration.ReadConfiguration(_Parameter, EdemEdem, _Task);
        }

        /// <summary>
        /// Only the move is gated here. The delete after upload still follows DateiLoeschen.
        /// </summary>
        protected override void _VerschiebeDateiInsOldVerzeichnis()
        {
            if (DateiInOldVerzeichnisVerschieben)
                base._VerschiebeDateiInsOldVerzeichnis();
        }
    }

    public class SabuVerzeichnisHochlader : VerzeichnisHochladerBasis, ISabuVerzeichnisHochlader
    {
        private decimal _Edem;

        /// <summary>
        /// Null if the injected uploader is not an ISabuDateiHochlader. Every use would then throw
        /// a NullReferenceException.
        /// </summary>
        private ISabuDateiHochlader _SabuDateiHochlader => _DateiHochlader as ISabuDateiHochlader;

        public SabuVerzeichnisHochlader() : this(BasisFabrik.Invoke().Erzeuge<IVerzeichnisBasisOperationen>(),
            EdiFabrik.ErzeugeStatisch<ISabuDateiHochlader>(), new EdemImplementation())
        {
        }

        public SabuVerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen,
            ISabuDateiHochlader dateiHochlader, IEdemService edemImplementation) : base(verzeichnisBasisOperationen,
            dateiHochlader, edemImplementation)
        {
        }

        /// <summary>
        /// The same folder is uploaded twice with different task configurations. Files are kept
        /// after the first pass so the second pass can send them again, and only archived after the
        /// second.
        /// </summary>
        public void LadeSabuDateienHoch(ServerParameter parameter, decimal edem, string verzeichnis)
        {
            try
            {
                _Edem = edem;
                
                // Clearing this makes the OLD folder be derived again from the current source
                // folder.
                _SabuDateiHochlader.SetzeOldVerzeichnisZurueck();

                // The order matters: archiving in the first pass would empty the folder before the
                // second.
                _LadeDateienHochFuer(parameter, verzeichnis, Tasks.StrichetikettBarcodeDrucken, false);
                _LadeDateienHochFuer(parameter, verzeichnis, Tasks.Lieferinformationen, true);
            }
            catch (Exception ex)
            {
                // _Parameter may still be null if the failure happens before the base class has
                // set it.
                LogSchreiber.SchreibeException(LogLevel.Error, ex, _Parameter.UserId, nameof(SabuVerzeichnisHochlader));
            }
        }

        private void _LadeDateienHochFuer(ServerParameter parameter, string verzeichnis, Tasks task, bool inOldVerschieben)
        {
            _SabuDateiHochlader.SetzeTask(task);
            DateiInOldVerzeichnisVerschieben = inOldVerschieben;
            LadeVerzeichnisHoch(parameter, verzeichnis);
        }

        public bool DateiInOldVerzeichnisVerschieben
        {
            set => _SabuDateiHochlader.DateiInOldVerzeichnisVerschieben = value;
        }

        protected override void _SetzeEdemFormat()
        {
            _EdemFormat = "SABUEXPORT";
        }

        /// <summary>
        /// Uses the edem value passed to LadeSabuDateienHoch instead of looking one up, and hands
        /// it to the file uploader.
        /// </summary>
        protected override void _HoleEdem()
        {
            _EdemListe = new List<Edem> {new Edem {edem_edem = _Edem}};
            _EdemEdem = _Edem;
            _DateiHochlader.EdemEdem = _EdemEdem;
        }
    }
}
