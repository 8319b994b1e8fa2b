/*
 * Service for Impk records that gives a new record a key from a key generator before saving it
 * through the mapper. InitialisiereImplementation keeps the database access that the generator is
 * initialised with before each key request. Errors from key creation or the mapper, and any
 * exception, come back as a FehlerObjekt instead of being thrown.
 */
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System;
using System.Globalization;

namespace Implementationen
{
    public class ImpkImplementation : ImplementationenBasis<Impk, IImpkMapper>, IImpkService
    {
        private readonly ISchluesselGenerator _SchluesselGenerator;

        /// <summary>
        /// The default key generator is created with the name "impk".
        /// </summary>
        public ImpkImplementation() : this(new ImpkMapper(), new SchluesselGenerator("impk"))
        {}

        public ImpkImplementation(IImpkMapper mapper, ISchluesselGenerator schluesselGenerator) : base(mapper)
        {
            _SchluesselGenerator = schluesselGenerator;
        }

        public ImpkImplementation(IImpkMapper mapper, IDbSessionFactory sessionFactory, ISchluesselGenerator schluesselGenerator) : base(mapper, sessionFactory)
        {
            _SchluesselGenerator = schluesselGenerator;
        }

        public override void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            base.InitialisiereImplementation(dbZugriff);
            _DbZugriff = dbZugriff;
        }

        public override FehlerObjekt Speichere(ServerParameter parameter, Impk impk)
        {
            try
            {
                var fehler = _TrageNeuenSchluesselInKopfEin(parameter, impk);
                if (fehler != null && fehler.HatFehler())
                {
                    return fehler;
                }

                Mapper.Speichere(parameter, impk);

                // Mapper errors take precedence. Otherwise the caller gets the FehlerObjekt from
                // key creation, which for a new record carries the inserted key.
                return Mapper.AktuelleFehlermeldungen != null && Mapper.AktuelleFehlermeldungen.HatFehler() ? Mapper.AktuelleFehlermeldungen : fehler;
            }
            catch (Exception e)
            {
                // Any exception is logged with the user id when a parameter is given, and is
                // reduced to FehlerBeimSpeichern.
                LogSchreiber.SchreibeException(e, parameter == null ? string.Empty : parameter.UserId, "ImpkImplementation");
                return new FehlerObjekt(FehlerNummer.FehlerBeimSpeichern);
            }
        }

        protected FehlerObjekt _TrageNeuenSchluesselInKopfEin(ServerParameter parameter, Impk impk)
        {
            // Only new records get a key; for any other status an empty FehlerObjekt is returned
            // and the existing key stays.
            if (impk.Status != ElementStatus.Neu)
            {
                return new FehlerObjekt();
            }

            try
            {
                // The generator is initialised again with the current database access for every
                // new record.
                _SchluesselGenerator.InitialisiereSchluesselGenerator(_DbZugriff);
                impk.impk_key_impk = _SchluesselGenerator.HoleSchluesselFuer(parameter);
            }
            catch (Exception e)
            {
                LogSchreiber.SchreibeException(e, parameter.UserId, "IPOS");
                return new FehlerObjekt(e.Message);
            }

            // The key is formatted with the invariant culture, so EingefuegterSchluessel contains
            // no culture-specific separators.
            return new FehlerObjekt {EingefuegterSchluessel = impk.impk_key_impk.ToString(CultureInfo.InvariantCulture) };
        }
    }
}
