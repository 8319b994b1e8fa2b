/*
 * Normalises a comma-separated EAN list and hands the distinct values to the IArtikelInfoMapper,
 * which returns the article infos.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die gespeicherten Artikel zu EANs: die Liste "'4001','4002'" wird in ihre EANs
    /// zerlegt (Hochkommas entfernt, verdoppelte zurückgewandelt), leere fallen weg.
    /// </summary>
    public class ArtikelInfoImplementation : IArtikelInfoService
    {
        private readonly IArtikelInfoMapper _Mapper;

        public ArtikelInfoImplementation() : this(new ArtikelInfoMapper())
        {
        }

        public ArtikelInfoImplementation(IArtikelInfoMapper mapper)
        {
            _Mapper = mapper;
        }

        public IList<ArtikelInfo> ErmittleArtikelInfosAusEans(ServerParameter serverParameter, string eanListe)
        {
            // The steps run in this order: split on every comma, even inside quotes, then trim,
            // strip one pair of enclosing quotes, apply EntferneFuehrendeNullen, drop empty values
            // and remove duplicates. A null list gives an empty EAN list. Example: "'4001', 4002
            // ,''" gives "4001", "4002" and "" after stripping, and the empty one is dropped. A
            // lone "'" is shorter than two characters and is kept as it is.
            var eans = (eanListe ?? string.Empty).Split(',')
                .Select(e => e.Trim())
                .Select(e => e.Length >= 2 && e.StartsWith("'") && e.EndsWith("'") ? e.Substring(1, e.Length - 2).Replace("''", "'") : e)
                .Select(e => e.EntferneFuehrendeNullen())
                .Where(e => !string.IsNullOrEmpty(e))
                .Distinct()
                .ToList();
            return _Mapper.HoleFuerEans(serverParameter, eans);
        }
    }
}
