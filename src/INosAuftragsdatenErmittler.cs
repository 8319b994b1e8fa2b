/*
 * Contract that determines NosAuftragsdaten for server parameters and a Nose setting, returning a
 * FehlerObjekt.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosAuftragsdatenErmittler 
    {
        NosAuftragsdaten NosAuftragsdaten { get; set; }

        FehlerObjekt ErmittleFuer(ServerParameter parameter, Nose nosEinstellung);
    }
}
