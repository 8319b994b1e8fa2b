/*
 * Declares a branch lookup from GLNs and an optional EDI key; the bool reports success, and
 * KeyFili holds the key found.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public interface IFilialErmittler
    {
        int KeyFili { get; }
        void InitialisiereDbZugriff(IDbZugriff dbZugriff);
        bool ErmittleFiliale(ServerParameter serverParameter, string glnLieferort, string glnWarenempfaenger, int? keyFiliEdiLieferort);
    }
}
