/*
 * Reads the image directory as the string value of option 5000 and passes the ServerParameter on
 * to the option service.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Das Bildverzeichnis ist das Verzeichnis der Option 5000 (wie beim Photobox-Import).
    /// </summary>
    public class BildpfadOrganisator : IBildpfadOrganisator
    {
        private const int _OptionBildpfad = 5000;

        private readonly IOptiService _OptiService;

        public BildpfadOrganisator() : this(new OptiImplementation())
        {
        }

        public BildpfadOrganisator(IOptiService optiService)
        {
            _OptiService = optiService;
        }

        public string ErmittleBildpfad(ServerParameter serverParameter)
        {
            // When the option holds no value, the empty default is returned, so callers get an
            // empty path rather than null.
            return _OptiService.HoleStringWertMitDefault(serverParameter, _OptionBildpfad, string.Empty);
        }
    }
}
