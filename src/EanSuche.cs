/*
 * Looks up an EAN in aean and, on a match, stores KeyAgru, KeyAaus and PosRef of the row in the
 * properties for the caller to read. SetzeArtikel must run first. When it finds nothing, it
 * returns false and the properties keep the values of an earlier successful call.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Sucht den Artikel zu einer EAN in der Tabelle aean.
    /// </summary>
    public class EanSuche : IEanSuche
    {
        private readonly IDatenMapper<Aean> _AeanMapper;

        public EanSuche() : this(new DatenMapper<Aean>())
        {
        }

        public EanSuche(IDatenMapper<Aean> aeanMapper)
        {
            _AeanMapper = aeanMapper;
        }

        public int KeyAgru { get; private set; }
        public byte KeyAaus { get; private set; }
        public byte PosRef { get; private set; }

        public bool SetzeArtikel(ServerParameter parameter, string ean)
        {
            // If several rows carry the same EAN, the first one returned is used.
            var aean = _AeanMapper.HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "aean_ean13", ean)).FirstOrDefault();
            if (aean == null)
                return false;

            KeyAgru = aean.aean_key_agru;
            KeyAaus = aean.aean_key_aaus;
            PosRef = aean.aean_pos_ref;
            return true;
        }
    }
}
