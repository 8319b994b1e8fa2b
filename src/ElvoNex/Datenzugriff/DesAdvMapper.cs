/*
 * Reads a delivery notice as its desk header plus the desp rows linked by desp_key_desk, and saves
 * both in one session transaction. Speichere hands the transaction's database access to both
 * mappers before _Speichere runs, so header and positions are written together and discarded
 * together. _Speichere chooses insert or update by looking up the header key and comparing each
 * incoming position with the positions already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert ein Lieferavis (desk mit desp). Beim Speichern entscheidet der
    /// Primärschlüssel, ob eingefügt oder aktualisiert wird: der Abgleich ändert gespeicherte
    /// Positionen und hängt neue an, ohne ihren Status zu setzen.
    /// </summary>
    public class DesAdvMapper : IDesAdvMapper
    {
        private readonly IDatenMapper<Desk> _DeskMapper;
        private readonly IDatenMapper<Desp> _DespMapper;
        private readonly IDbSessionFactory _SessionFactory;

        /// <summary>
        /// Default wiring uses plain generic mappers and a DbSessionFactory; the second constructor
        /// accepts any other implementations.
        /// </summary>
        public DesAdvMapper() : this(new DatenMapper<Desk>(), new DatenMapper<Desp>(), new DbSessionFactory())
        {
        }

        public DesAdvMapper(IDatenMapper<Desk> deskMapper, IDatenMapper<Desp> despMapper, IDbSessionFactory sessionFactory)
        {
            _DeskMapper = deskMapper;
            _DespMapper = despMapper;
            _SessionFactory = sessionFactory;
        }

        public DesAdv HoleFuer(ServerParameter parameter, string ilnLieferant, string dokumentId)
        {
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "desk_iln_lieferant", ilnLieferant);
            filter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "desk_dokument_id", dokumentId));
            // Only the first header that matches both the supplier ILN and the document id is
            // used; if none matches, null is returned.
            var kopf = _DeskMapper.HoleAlleFuerFilter(parameter, filter).FirstOrDefault();
            if (kopf == null)
                return null;

            return new DesAdv
            {
                AuftragsKopf = kopf,
                AuftragsPositionen = _HolePositionen(parameter, kopf.desk_key_desk),
                Status = ElementStatus.Unveraendert
            };
        }

        public void Speichere(ServerParameter parameter, DesAdv desAdv)
        {
            // InitialisiereMapper must run inside the action so both mappers use the session's
            // dbZugriff; the session commits only when the returned FehlerObjekt has no errors.
            var fehler = _SessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff =>
            {
                _DeskMapper.InitialisiereMapper(dbZugriff);
                _DespMapper.InitialisiereMapper(dbZugriff);
                return _Speichere(parameter, desAdv);
            });

            // Errors reach this point only after rollback, including exceptions that DbSession
            // turned into a FehlerObjekt, and they are rethrown as InvalidOperationException.
            if (fehler.HatFehler())
                throw new InvalidOperationException(fehler.ToString());
        }

        private FehlerObjekt _Speichere(ServerParameter parameter, DesAdv desAdv)
        {
            var kopf = desAdv.AuftragsKopf;
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "desk_key_desk", kopf.desk_key_desk);
            // If any desk row already has this desk_key_desk, the header becomes Geaendert;
            // otherwise it becomes Neu.
            kopf.Status = _DeskMapper.HoleAlleFuerFilter(parameter, filter).Any() ? ElementStatus.Geaendert : ElementStatus.Neu;
            var fehler = _DeskMapper.Speichere(parameter, kopf);

            // The stored positions are read after the header write, inside the same transaction.
            var gespeichert = _HolePositionen(parameter, kopf.desk_key_desk);
            foreach (var position in desAdv.AuftragsPositionen)
            {
                // Positions marked Geloescht keep that status. The others become Geaendert only if
                // a stored row matches on both desp_key_desp and desp_position, so the same key
                // stored at position 2 makes an incoming position 3 Neu.
                if (position.Status != ElementStatus.Geloescht)
                    position.Status = gespeichert.Any(p => p.desp_key_desp == position.desp_key_desp && p.desp_position == position.desp_position)
                        ? ElementStatus.Geaendert
                        : ElementStatus.Neu;
                // The errors of each position are added to the header's FehlerObjekt, and a
                // failing position does not stop the loop.
                fehler.AddRange(_DespMapper.Speichere(parameter, position));
            }

            // This status is set even when errors were collected; the caller sees them through the
            // returned object.
            desAdv.Status = ElementStatus.Unveraendert;
            return fehler;
        }

        private IList<Desp> _HolePositionen(ServerParameter parameter, int keyDesk)
        {
            return _DespMapper.HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "desp_key_desk", keyDesk)).ToList();
        }
    }
}
