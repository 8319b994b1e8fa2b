/*
 * Saves a product group together with any parent groups that are missing, and checks whether a
 * group exists. SpeichereWarengruppeMitHierarchie takes the key prefixes of length 1, 2 and 4 as
 * the parents and links each record to the one above it. It then asks the base's filter lookup
 * which of these keys already exist and hands only the new records to the base's list save.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Warengruppen (wgru). Die Hierarchie folgt dem Aufbau des
    /// FEDAS-Schlüssels 1-1-2-2: die Gruppe "273515" gehört zu "2735", diese zu "27" und diese zu
    /// "2".
    /// </summary>
    public class WgruImplementation : ImplementationenBasis<Wgru, IDatenMapper<Wgru>>, IWgruService
    {
        /// <summary>
        /// These are the prefix lengths of the parent levels. Only lengths shorter than the key are
        /// used, so a 4-character key gets parents of length 1 and 2, and a 1-character key gets
        /// none.
        /// </summary>
        private static readonly int[] _Ebenen = { 1, 2, 4 };

        public WgruImplementation() : base(new DatenMapper<Wgru>())
        {
        }

        public WgruImplementation(IDatenMapper<Wgru> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        /// <summary>
        /// Die Gruppe bekommt die Bezeichnung, neue übergeordnete Gruppen ihren Schlüssel als
        /// Bezeichnung; vorhandene Gruppen bleiben, wie sie sind. Alles in einer Transaktion.
        /// </summary>
        public FehlerObjekt SpeichereWarengruppeMitHierarchie(ServerParameter serverParameter, string warengruppe, string bezeichnung)
        {
            var neue = new List<Wgru>();
            // The key must not be null, since its Length is read here. Example "273515": oben
            // becomes "2", "27", "2735". "2" gets no parent, "27" points to "2", "2735" points to
            // "27", and the group itself points to "2735".
            var oben = _Ebenen.Where(l => l < warengruppe.Length).Select(l => warengruppe.Substring(0, l)).ToList();
            for (var i = 0; i < oben.Count; i++)
                neue.Add(_Erzeuge(serverParameter, oben[i], oben[i], i == 0 ? null : oben[i - 1]));
            neue.Add(_Erzeuge(serverParameter, warengruppe, string.IsNullOrEmpty(bezeichnung) ? warengruppe : bezeichnung, oben.LastOrDefault()));

            var vorhandene = HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "wgru_warengrp",
                neue.Select(w => w.wgru_warengrp).ToList())).Select(w => w.wgru_warengrp).ToList();
            // If the group's own key already exists, nothing is written for it, not even the new
            // label. If all the keys exist, an empty list is passed on.
            return SpeichereListe(serverParameter, neue.Where(w => !vorhandene.Contains(w.wgru_warengrp)).ToList());
        }

        public bool WarengruppeExistiert(ServerParameter serverParameter, string warengruppe)
        {
            // A null or empty key answers false without querying.
            return !string.IsNullOrEmpty(warengruppe)
                && HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "wgru_warengrp", warengruppe)).Any();
        }

        private static Wgru _Erzeuge(ServerParameter serverParameter, string warengruppe, string bezeichnung, string ober)
        {
            // The record is marked Neu and stamped with the editor and the current time.
            return new Wgru
            {
                wgru_warengrp = warengruppe,
                wgru_bez = bezeichnung,
                wgru_ober = ober,
                wgru_editor = serverParameter.Editor,
                wgru_editdat = DatumsBereitsteller.Jetzt(),
                Status = ElementStatus.Neu
            };
        }
    }
}
