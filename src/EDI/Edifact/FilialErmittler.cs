/*
 * Finds a branch key by trying glnLieferort, then glnWarenempfaenger, then keyFiliEdiLieferort,
 * and the first one that succeeds sets KeyFili. Each ErmittleFiliale call stores the server
 * parameters and clears _Filiale and KeyFili first. The private search writes both fields as it
 * goes, so what one step found is still set when the next step runs.
 */
namespace Implementationen.EDI.Edifact
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ElvoNex.Datenzugriff;
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Extensions;

    public class FilialErmittler : IFilialErmittler
    {
        private readonly IFiliMapper _FiliMapper;

        private Fili _Filiale;
        private ServerParameter _ServerParameter;

        public int KeyFili { get; private set; }

        public FilialErmittler() : this(DatenMapperFabrik.Erzeuge<IFiliMapper>())
        {
        }

        public FilialErmittler(IFiliMapper filiMapper)
        {
            _FiliMapper = filiMapper;
        }

        public void InitialisiereDbZugriff(IDbZugriff dbZugriff)
        {
            _FiliMapper.InitialisiereMapper(dbZugriff);
        }

        public bool ErmittleFiliale(ServerParameter serverParameter, string glnLieferort, string glnWarenempfaenger,
            int? keyFiliEdiLieferort)
        {
            _PruefeServerParameter(serverParameter);
            _InitialisiereFiliale();

            // A branch found for glnLieferort counts only if its key is non-zero. A match with key
            // 0 still leaves _Filiale set.
            if (_FiliSucheFiliKeyUngleich0(glnLieferort))
            {
                return true;
            }

            if (_FiliSuche(glnWarenempfaenger))
            {
                return true;
            }


            // The key passed in by the caller is taken as it is, so a value of 0 also returns
            // true.
            if (keyFiliEdiLieferort.HasValue)
            {
                KeyFili = keyFiliEdiLieferort.Value;
                return true;
            }

            return false;
        }

        private void _InitialisiereFiliale()
        {
            _Filiale = null;
            KeyFili = 0;
        }

        private void _PruefeServerParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            _ServerParameter = serverParameter;
        }

        private bool _FiliSuche(string gln)
        {
            if (!string.IsNullOrEmpty(gln))
            {
                IList<Fili> filialen = _FiliMapper.HoleFuerIln(_ServerParameter, gln);
                if (filialen.HatElemente())
                {
                    // A GLN that matches several branches counts as not found. _Filiale and
                    // KeyFili keep whatever they held before.
                    if (filialen.Count > 1)
                    {
                        return false;
                    }
                    _Filiale = filialen.First();
                    KeyFili = _Filiale.fili_key_fili;
                }
            }
            // Returns true whenever _Filiale is set, even if an earlier search in the same call
            // set it. This includes the case where gln is empty.
            return _Filiale != null;
        }

        private bool _FiliSucheFiliKeyUngleich0(string gln)
        {
            return _FiliSuche(gln) && KeyFili != 0;
        }
    }
}
