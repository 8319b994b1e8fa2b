/*
 * Creates article importers through a replaceable internal delegate that by default constructs a
 * new ArtikelImportierer on each call.
 */
using System;

namespace Implementationen.EDI.Artikelimport
{
    public static class ArtikelImportiererFabrik
    {
        public static IArtikelImportierer Erzeuge()
        {
            return _ArtikelImportierer();
        }

        internal static Func<IArtikelImportierer> _ArtikelImportierer =
            () => new ArtikelImportierer();
    }
}
