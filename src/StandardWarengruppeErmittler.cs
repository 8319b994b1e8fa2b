/*
 * Looks up a Wgru whose wgru_warengrp equals the given value. If none exists, it saves one through
 * SpeichereWarengruppeMitHierarchie with the given description and looks it up again. It returns
 * null when saving reports errors. The second lookup may also return null.
 */
using System;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class StandardWarengruppeErmittler : IStandardWarengruppeErmittler
    {
        private readonly IWgruService _WgruService;
        private ServerParameter _ServerParameter;

        public StandardWarengruppeErmittler()
            : this(new WgruImplementation())
        {
        }

        public StandardWarengruppeErmittler(IWgruService wgruService)
        {
            _WgruService = wgruService;
        }

        public Wgru Ermittle(ServerParameter serverParameter, string warengruppe, string warengruppeBez)
        {
            // Only the server parameter and the value are checked; the description may be null.
            _UebernehmeParameter(serverParameter, warengruppe);
            var gefunden = _Ermittle(warengruppe);
            if (gefunden != null)
            {
                // An existing record is returned as is, and its description is not compared or
                // updated.
                return gefunden;
            }

            var fehler = _Speichere(warengruppe, warengruppeBez);
            if (fehler.HatFehler())
            {
                return null;
            }

            // The record is read back after saving rather than built locally, so the caller gets
            // whatever the service stored.
            return _Ermittle(warengruppe);
        }

        private Wgru _Ermittle(string warengruppe)
        {
            var filterKriterien = Filterkriterium.FilterkriterienFuer<Wgru>(Filtertyp.And, Operator.Gleich, w => w.wgru_warengrp, warengruppe);
            // If several records match, the first one returned is used.
            var wgru = _WgruService.HoleAlleFuerFilter(_ServerParameter, filterKriterien).FirstOrDefault();
            return wgru;
        }

        private FehlerObjekt _Speichere(string warengruppe, string warengruppeBez)
        {
            return _WgruService.SpeichereWarengruppeMitHierarchie(_ServerParameter, warengruppe, warengruppeBez);

        }

        private void _UebernehmeParameter(ServerParameter serverParameter, string warengruppe)
        {
            if (null == serverParameter)
            {
                throw new ArgumentNullException("serverParameter");
            }

            if (warengruppe == null)
            {
                throw new ArgumentNullException("warengruppe");
            }

            _ServerParameter = serverParameter;
        }
    }
}
