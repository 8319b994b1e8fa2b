/*
 * Contract that determines an order for a Nose setting and exposes Bestellnummer and Auftragswert.
 * It can also create a new Bkop with a rabattModell and an optional keyVert, or fetch one by order
 * number.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosAuftragsErmittler 
    {
        int Bestellnummer { get; set; }
     
        decimal Auftragswert { get; set; }

        FehlerObjekt ErmittleFuer(ServerParameter parameter, Nose nosEinstellung);

        Bkop ErzeugeNeuenAuftragFuer(ServerParameter parameter, Nose nosEinstellung, byte rabattModell, int? keyVert);

        Bkop ErmittleBestellung(ServerParameter parameter, int bestellNr, Nose nosEinstellung);
    }
}
