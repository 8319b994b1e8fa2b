using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Ermittelt das Verfallsdatum eines Imports.
    /// </summary>
    public interface IImportVerfallsdatumErmittler
    {
        /// <summary>
        /// das zuletzt ermittelte Verfallsdatum.
        /// </summary>
        DateTime Verfallsdatum { get; }

        /// <summary>
        /// Ermittelt das Verfallsdatum
        /// </summary>
        void ErmittleVerfallsdatum(ServerParameter serverParameter);
    }
}
