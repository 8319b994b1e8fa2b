/*
 * Resolves the picture directory of the mandant through IBildpfadOrganisator and returns the bytes
 * of the named file in it.
 */
using System.IO;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen
{
    /// <summary>
    /// Liest ein Artikelbild (aaus_bild_name) aus dem Bildverzeichnis des Mandanten.
    /// </summary>
    public class ArtikelbildImplementation : IArtikelbildService
    {
        private readonly IBildpfadOrganisator _BildpfadOrganisator;
        private readonly IDateiBasisOperationen _DateiBasisOperationen;

        public ArtikelbildImplementation() : this(new BildpfadOrganisator(), new DateiBasisOperationen())
        {
        }

        public ArtikelbildImplementation(IBildpfadOrganisator bildpfadOrganisator, IDateiBasisOperationen dateiBasisOperationen)
        {
            _BildpfadOrganisator = bildpfadOrganisator;
            _DateiBasisOperationen = dateiBasisOperationen;
        }

        public byte[] LadeDasArtikelBild(ServerParameter serverParameter, string bildname)
        {
            var bildpfad = _BildpfadOrganisator.ErmittleBildpfad(serverParameter);
            // An empty or whitespace directory or picture name gives null without touching the
            // file system.
            if (string.IsNullOrWhiteSpace(bildpfad) || string.IsNullOrWhiteSpace(bildname))
            {
                return null;
            }
            var datei = Path.Combine(bildpfad, bildname);
            // Existence is checked through the injected IDateiBasisOperationen, but the bytes are
            // read with File.ReadAllBytes directly; a missing file gives null.
            return _DateiBasisOperationen.ExistiertDieDatei(datei) ? File.ReadAllBytes(datei) : null;
        }
    }
}
