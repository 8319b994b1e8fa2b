/*
 * ITdVerarbeiter variant that also exposes a settable list of TdModell as Modelle.
 */
using System.Collections.Generic;

namespace Implementationen
{
    public interface ITdModelleVerarbeiter : ITdVerarbeiter
    {
        IList<TdModell> Modelle { get; set; }
    }
}
