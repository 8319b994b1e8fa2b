/*
 * Compares WebServiceBild objects only by their Ean string, so sets, dictionaries or Distinct
 * treat two images with the same EAN as duplicates. Hash codes use the same key, and a null Ean
 * hashes to 0, matching string.Equals treating two null Eans as equal.
 */
using System.Collections.Generic;

using Implementationen.WebService;

namespace Implementationen.EDI.Artikelimport
{
    internal class WebServiceBildVergleich : IEqualityComparer<WebServiceBild>
    {
        public bool Equals(WebServiceBild x, WebServiceBild y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;
            return string.Equals(x.Ean, y.Ean);
        }

        public int GetHashCode(WebServiceBild obj)
        {
            if (obj.Ean == null)
            {
                return 0;
            }

            return obj.Ean.GetHashCode();
        }
    }
}
