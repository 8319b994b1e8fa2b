/*
 * Extends the directory and file uploader contracts: the first adds a Sabu upload by decimal edem
 * and path, and the second adds a Tasks setter, a write-only move flag and an old-directory reset.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface ISabuVerzeichnisHochlader : IVerzeichnisHochlader
  {
    void LadeSabuDateienHoch(ServerParameter parameter, decimal edem, string verzeichnis);
  }

  public interface ISabuDateiHochlader : IDateiHochlader
  {
    void SetzeTask(Tasks task);
    bool DateiInOldVerzeichnisVerschieben { set; }
    void SetzeOldVerzeichnisZurueck();
  }
}
