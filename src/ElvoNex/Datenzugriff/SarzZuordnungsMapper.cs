/*
 * Fills in the article and variant of each unassigned supplier article of a tenant by matching its
 * EAN in aean. Failures come back as messages.
 */
using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Ordnet den Lieferantenartikeln (sarz) über ihre EAN den Artikel der Warenwirtschaft (aean)
    /// zu.
    /// </summary>
    public class SarzZuordnungsMapper : DatenMapper<Sarz>, ISarzZuordnungsMapper
    {
        /// <summary>
        /// Only rows whose sarz_key_agru is still null are changed, so existing assignments are
        /// kept and a repeated run only picks up new EAN matches.
        /// </summary>
        private const string _SqlOrdneZu = @"UPDATE dbo.sarz
  JOIN dbo.aean ON aean_mandant = sarz_mandant AND aean_ean13 = sarz_ean
   SET sarz_key_agru = aean_key_agru, sarz_key_aaus = aean_key_aaus
 WHERE sarz_mandant = @Mandant AND sarz_key_agru IS NULL";

        public FehlerObjekt OrdneZu(ServerParameter serverParameter)
        {
            var fehler = new FehlerObjekt();
            try
            {
                _DbZugriff.FuehreBefehlAus(_SqlOrdneZu, new[] { Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant) });
            }
            catch (Exception ex)
            {
                // Any exception becomes a message in the result instead of propagating. An empty
                // result means the update ran.
                fehler.Add(ex.Message);
            }
            return fehler;
        }
    }
}
