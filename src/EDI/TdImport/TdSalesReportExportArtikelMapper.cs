/*
 * Loads the sales and return bookings of one client that come after a given booking number and
 * turns each row into a TdSalesReportExportArtikel. HoleDaten builds the parameters and runs the
 * query text set in _DefiniereGenerierteSqlStatements. ErzeugeDatenObjektAus reads each record by
 * the column aliases that the query defines, so any change to an alias must be made in both
 * places.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.TdImport
{
    /// <summary>
    /// Liest die Verkaufs- und Rückgabebuchungen für den TdSalesReport aus der Datenbank
    /// </summary>
    public class TdSalesReportExportArtikelMapper : DatenMapper<TdSalesReportExportArtikel>, ITdSalesReportExportArtikelMapper
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public TdSalesReportExportArtikelMapper()
            : this(DatenzugriffFabrik.Erzeuge<IDbZugriff>())
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dbZugriff"></param>
        public TdSalesReportExportArtikelMapper(IDbZugriff dbZugriff)
            : base(dbZugriff)
        {
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // Only stock bookings ('B') of booking type 9 or 16 with a number strictly greater
            // than @BkorNummer are returned, sorted by booking date. Passing the last exported
            // number (for example 500) therefore starts at 501. The quantity is negated, so a
            // stored -2 is exported as 2. Colour prefers attr_farb_id over aaus_farbe. Size falls
            // back from aean_originalgroesse to grps_originalgroesse to grps_groesse. The inner
            // joins on aean (with aean_key_lief > 0), aaus and grps drop bookings that lack those
            // rows. The left joins keep bookings without a branch, attributes or staff, leaving
            // those columns NULL.
            _SqlSelectAlle = @"
SELECT fili_ilnummer AS 'GlnFiliale',
       bkor_nummer AS 'BkorNummer',
       bkor_budat AS 'Buchungsdatum',
       (-1) * CONVERT(INT, bkor_menge) AS 'Menge', 
       bkor_vk_akt_brutto AS 'VkAktBrutto', 
       bkor_vk_ist_brutto AS 'VkIstBrutto', 
       bkor_redgru as 'RedGrund', 
       bkor_buchart AS 'Buchungsart',
       aaus_lianr AS 'HerstellerArtNr',
       ISNULL (attr_farb_id, aaus_farbe) AS 'Farbe',
       aean_ean13 AS 'Ean', 
       ISNULL (aean_originalgroesse, ISNULL(grps_originalgroesse, grps_groesse)) AS 'Groesse',
       CONVERT(INT, pers_pers) AS 'Verkauefer'
  FROM dbo.bkor
 LEFT JOIN dbo.fili
    ON fili_mandant  = bkor_mandant
   AND fili_key_fili = bkor_key_fili
 INNER JOIN dbo.aean
    ON aean_mandant  = bkor_mandant
   AND aean_key_agru = bkor_key_agru
   AND aean_key_aaus = bkor_key_aaus
   AND aean_pos_ref  = bkor_pos_ref
   AND aean_key_lief IS NOT NULL
   AND aean_key_lief > 0
 INNER JOIN dbo.aaus
    ON aaus_mandant = bkor_mandant
   AND aaus_key_agru = bkor_key_agru
   AND aaus_key_aaus = bkor_key_aaus 
 INNER JOIN dbo.grps
    ON grps_mandant  = bkor_mandant
   AND grps_gg = bkor_gg
   AND grps_pos_ref  = bkor_pos_ref
  LEFT JOIN dbo.attr
    ON attr_mandant = bkor_mandant
   AND attr_key_agru = bkor_key_agru
   AND attr_key_aaus = bkor_key_aaus   
  LEFT JOIN dbo.redu
    ON redu_mandant = bkor_mandant
   AND redu_redgru  = bkor_redgru
  LEFT JOIN dbo.pers 
    ON pers_mandant = bkor_mandant 
    AND pers_key_pers = bkor_key_pers   
 WHERE bkor_mandant = @Mandant
   AND bkor_bestandsart = 'B'
   AND bkor_buchart IN (9, 16)
   AND bkor_nummer > @BkorNummer
 ORDER BY Buchungsdatum";
        }

        /// <summary>
        /// Holt alle Buchungen des Mandanten nach der angegebenen Bkor-Nummer
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="bkornummer"></param>
        /// <returns></returns>
        public IList<TdSalesReportExportArtikel> HoleDaten(ServerParameter serverParameter, int bkornummer)
        {
            // The parameter names created here must match the @Mandant and @BkorNummer
            // placeholders in _SqlSelectAlle.
            var parameter = _ErzeugeParameter(serverParameter, bkornummer);
            return _FuehreSqlStatementAus(serverParameter, parameter, _SqlSelectAlle);
        }

        /// <summary>
        /// Erzeugt die Parameter für die Abfrage
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="bkornummer"></param>
        /// <returns></returns>
        private IDataParameter[] _ErzeugeParameter(ServerParameter serverParameter, int bkornummer)
        {
            var parameter = new List<IDataParameter>
            {
                Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                Abfragen.ErzeugeParameter("@BkorNummer", bkornummer)
            };
            return parameter.ToArray();
        }

        /// <summary>
        /// Maps the query aliases onto differently named properties: GlnFiliale to IlnFiliale,
        /// HerstellerArtNr to BestellNr, VkAktBrutto to VkReg and VkIstBrutto to VkEff. Laenge and
        /// Mandant are not set, so they keep their defaults of null and 0.
        /// </summary>
        public override TdSalesReportExportArtikel ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new TdSalesReportExportArtikel
            {
                IlnFiliale = _ErmittleWert<string>(datensatz, "GlnFiliale"),
                BkorNummer = _ErmittleWert<int>(datensatz, "BkorNummer"),
                Barcode = _ErmittleWert<string>(datensatz, "Ean"),
                BestellNr = _ErmittleWert<string>(datensatz, "HerstellerArtNr"),
                Groesse = _ErmittleWert<string>(datensatz, "Groesse"),
                FarbNummer = _ErmittleWert<string>(datensatz, "Farbe"),
                Buchungsdatum = _ErmittleWert<DateTime>(datensatz, "Buchungsdatum"),
                VkReg = _ErmittleWert<decimal>(datensatz, "VkAktBrutto"),
                VkEff = _ErmittleWert<decimal>(datensatz, "VkIstBrutto"),
                Menge = _ErmittleWert<int>(datensatz, "Menge"),
                Redgru = _ErmittleWert<string>(datensatz, "RedGrund"),
                VerkNr = _ErmittleWert<int>(datensatz, "Verkauefer"),
                PosFunction = _ErmittlePosFunction(datensatz),
                Status = ElementStatus.Unveraendert
            };
        }

        /// <summary>
        /// Verkauf (Buchungsart 9) wird zu "VR", alles andere zu "UT"
        /// </summary>
        /// <param name="datensatz"></param>
        /// <returns></returns>
        private string _ErmittlePosFunction(IDataRecord datensatz)
        {
            // The column is read as a byte. Because the query allows only types 9 and 16, a 9
            // yields "VR" and a 16 yields "UT".
            var buchungsart = _ErmittleWert<byte>(datensatz, "Buchungsart");
            if (buchungsart != 9)
                return "UT";

            return "VR";
        }
    }
}
