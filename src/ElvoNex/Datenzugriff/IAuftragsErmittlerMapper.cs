using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Aufträge der Auftragshistorie.
    /// </summary>
    public interface IAuftragsErmittlerMapper
    {
        /// <summary>
        /// Die Aufträge (bkop), die der Filter der Auswahl trifft, mit ihren Positionen je Filiale
        /// (bpar/bpag) und den Artikeldaten (agru, aaus, grps); Summen und Differenzen sind noch 0.
        /// </summary>
        IList<Auftrag> ErmittleAuftraegeFuer(ServerParameter parameter, Auswahl auswahl);
    }
}
