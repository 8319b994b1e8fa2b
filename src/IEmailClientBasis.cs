/*
 * Contract exposing an OnMeldeAktivitaet event; the static import lets the InformiereAufrufer
 * delegate type from EmailClientBasis be named unqualified.
 */
using static Implementationen.EmailClientBasis;

namespace Implementationen
{
    public interface IEmailClientBasis
    {
        event InformiereAufrufer OnMeldeAktivitaet;
    }
}
