/*
 * Contract taking a DesAdv from the database and a current one, returning the updated DesAdv.
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;

    public interface IDesAdvAbgleicher
    {
        DesAdv AktualisiereBestehendeDesAdvDaten(DesAdv desAdvDb, DesAdv desAdvAkt);
    }
}
