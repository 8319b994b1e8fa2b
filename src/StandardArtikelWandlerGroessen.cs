/*
 * Runs two article converters in sequence on the same inputs, first the one given as Aean and then
 * the one given as Preise, and gathers their errors into one FehlerObjekt. The argument checks
 * throw to the caller. Anything a converter throws is caught and recorded as a message, so the
 * second converter still runs after the first fails. The collected errors live in a field that is
 * reset at the start of each Wandle call.
 */
namespace Implementationen
{
    using System;
    using GlobaleDefinitionen;

    public class StandardArtikelWandlerGroessen : IStandardArtikelWandler
    {
        private readonly IStandardArtikelWandler _StandardArtikelWandlerAean;
        private readonly IStandardArtikelWandler _StandardArtikelWandlerPreise;

        /// <summary>
        /// Reset by every Wandle call and filled by _Wandle; Wandle returns this same object.
        /// </summary>
        private FehlerObjekt _Fehler;
        private ServerParameter _ServerParameter;
        private ImportArtikel _ImportArtikel;
        private Artikel _Artikel;

        public StandardArtikelWandlerGroessen()
            :this(new StandardArtikelWandlerAean(), new StandardArtikelWandlerPreise())
        {}

        public StandardArtikelWandlerGroessen(IStandardArtikelWandler standardArtikelWandlerAean, IStandardArtikelWandler standardArtikelWandlerPreise)
        {
            _StandardArtikelWandlerAean = standardArtikelWandlerAean;
            _StandardArtikelWandlerPreise = standardArtikelWandlerPreise;
        }

        public FehlerObjekt Wandle(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            _Fehler = new FehlerObjekt();
            // An ArgumentNullException thrown here is not caught and reaches the caller.
            _PruefeParameter(serverParameter, importArtikel, artikel);

            _Wandle(_StandardArtikelWandlerAean);
            _Wandle(_StandardArtikelWandlerPreise);

            return _Fehler;
        }

        private void _Wandle(IStandardArtikelWandler wandler)
        {
            try
            {
                var fehler = wandler.Wandle(_ServerParameter, _ImportArtikel, _Artikel);
                // A null result, or a result without errors, adds nothing to the collected errors.
                if (fehler != null && fehler.HatFehler())
                {
                    _Fehler.AddRange(fehler);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept; the exception type and stack trace are
                // dropped.
                _Fehler.Add(ex.Message);
            }
        }

        private void _PruefeParameter(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            if (importArtikel == null)
            {
                throw new ArgumentNullException("importArtikel");
            }

            if (artikel == null)
            {
                throw new ArgumentNullException("artikel");
            }

            _ServerParameter = serverParameter;
            _ImportArtikel = importArtikel;
            _Artikel = artikel;
        }
    }
}
