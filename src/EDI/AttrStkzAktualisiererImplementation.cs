/*
 * Updates article range codes for a list of EAN and code pairs as one service call inside a single
 * database transaction. The mapper first processes the input and returns a table name. The
 * injected ISpAusfuehrerSortimentskennzeichenAktualisierer then runs against that table, and its
 * booking errors become the result. Both collaborators are initialised with the transaction's
 * database access before use. Any exception is returned as a FehlerObjekt holding only its
 * message.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

using ElvoNex.Datenzugriff.Edi;
using ElvoNex.Resourcen;

namespace Implementationen.EDI
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class AttrStkzAktualisiererImplementation : ImplementationenBasis<IAbbildung, IAttrStkzAktualisiererMapper>, Interfaces.IAttrStkzAktualisiererService
    {
        private readonly ISpAusfuehrerSortimentskennzeichenAktualisierer _SpAusfuehrerSortimentskennzeichenAktualisierer;

        /// <summary>
        /// The parameterless constructor creates the runner itself and takes the mapper from
        /// EdiFabrik. The other constructors accept mapper, session factory and runner from the
        /// caller.
        /// </summary>
        public AttrStkzAktualisiererImplementation()
            : this(new SpAusfuehrerSortimentskennzeichenAktualisierer())
        { }

        public AttrStkzAktualisiererImplementation(
            ISpAusfuehrerSortimentskennzeichenAktualisierer spAusfuehrerSortimentskennzeichenAktualisierer)
            :base(EdiFabrik.ErzeugeStatisch<IAttrStkzAktualisiererMapper>())
        {
            _SpAusfuehrerSortimentskennzeichenAktualisierer = spAusfuehrerSortimentskennzeichenAktualisierer;
        }

        public AttrStkzAktualisiererImplementation(IAttrStkzAktualisiererMapper mapper, 
            ISpAusfuehrerSortimentskennzeichenAktualisierer spAusfuehrerSortimentskennzeichenAktualisierer)
            :base(mapper)
        {
            _SpAusfuehrerSortimentskennzeichenAktualisierer = spAusfuehrerSortimentskennzeichenAktualisierer;
        }

        public AttrStkzAktualisiererImplementation(IAttrStkzAktualisiererMapper mapper,ElvoNex.Datenzugriff.IDbSessionFactory sessionFactory,
            ISpAusfuehrerSortimentskennzeichenAktualisierer spAusfuehrerSortimentskennzeichenAktualisierer)
            :base(mapper,sessionFactory)
        {
            _SpAusfuehrerSortimentskennzeichenAktualisierer = spAusfuehrerSortimentskennzeichenAktualisierer;
        }

        public FehlerObjekt AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz)
        {
            try
            {
                // The lambda runs inside the transaction so mapper and runner share one dbZugriff;
                // its FehlerObjekt becomes this method's result.
                return DbSession.FuehreInTransaktionAus(
                    dbZugriff =>
                    _AktualisiereSortimentskennzeichen(serverparameter, eansMitStkz, dbZugriff));
            }
            catch (Exception fehler)
            {
                // Exceptions from opening, running or closing the transaction are reduced to their
                // message, so the caller sees no stack trace.
                return new FehlerObjekt(fehler.Message);
            }
        }

        private FehlerObjekt _AktualisiereSortimentskennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz, ElvoNex.Datenzugriff.IDbZugriff dbZugriff)
        {
            // This must come first: it binds mapper and runner to this transaction's dbZugriff
            // before either is used.
            InitialisiereImplementation(dbZugriff);

            var tabellenErgebnis = Mapper.AktualisiereArtikelSortimentskennzeichen(serverparameter, eansMitStkz);

            // There are three outcomes. A successful result passes its Inhalt on as the table
            // name. A null result yields the resource text Fehler_beim_Updaten_aufgetreten.
            // Otherwise the mapper's own Fehler is returned unchanged.
            if (tabellenErgebnis != null && tabellenErgebnis.Erfolgreich())
                return _AktualisiereArtikelSortimentskennzeichen(serverparameter, tabellenErgebnis.Inhalt);
            else if (tabellenErgebnis == null)
                return new FehlerObjekt(StaticsResourcen.Resourcen["Fehler_beim_Updaten_aufgetreten"]);
            else
                return tabellenErgebnis.Fehler;
        }

        /// <summary>
        /// Both collaborators receive the same dbZugriff, so their work runs in the one transaction
        /// opened in AktualisiereArtikelSortimentskennzeichen.
        /// </summary>
        public override void InitialisiereImplementation(ElvoNex.Datenzugriff.IDbZugriff dbZugriff)
        {
            Mapper.InitialisiereMapper(dbZugriff);
            _SpAusfuehrerSortimentskennzeichenAktualisierer.InitialisiereAusfuehrer(dbZugriff);
        }

        private FehlerObjekt _AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, string tempTabelleName)
        {
            // Only Buchungsfehler is passed back; any other data in the runner's result is
            // dropped.
            var ergebnis = _SpAusfuehrerSortimentskennzeichenAktualisierer.Execute(serverparameter, tempTabelleName);

            return ergebnis.Buchungsfehler;
        }
    }
}
