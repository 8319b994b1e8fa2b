/*
 * Contract with two yes/no checks on a NosAuftrag: whether to create the order and whether to
 * create an order file.
 */
namespace Implementationen
{
    public interface INosOrderPruefer
    {
        bool AuftragSollAngelegtWerden(NosAuftrag nosAuftrag);
        bool OrderdateiSollAngelegtWerden(NosAuftrag nosAuftrag);
    }
}
