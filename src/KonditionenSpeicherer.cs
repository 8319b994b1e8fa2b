/*
 * Stores purchase conditions as a new assignment. It saves one akez row with a freshly generated
 * key, then one new akek row per given condition, each with its own fresh key and pointing to that
 * akez key. Initialisiere passes the caller's database access to both services and both key
 * generators. With ImplementationenBasis services, this puts every row into the caller's
 * transaction instead of one transaction per save.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert die Einkaufskonditionen einer Disposition: eine neue Zuordnung akez (Schlüssel
    /// aus dem Schlüsselgenerator) und eine Kopie jeder Kondition mit diesem Schlüssel.
    /// </summary>
    public class KonditionenSpeicherer : IKonditionenSpeicherer
    {
        private readonly IImplementation<Akez> _AkezService;
        private readonly IImplementation<Akek> _AkekService;
        private readonly ISchluesselGenerator _AkezSchluessel;
        private readonly ISchluesselGenerator _AkekSchluessel;

        public KonditionenSpeicherer()
            : this(new ImplementationenBasis<Akez, IDatenMapper<Akez>>(new DatenMapper<Akez>()),
                   new ImplementationenBasis<Akek, IDatenMapper<Akek>>(new DatenMapper<Akek>()),
                   new SchluesselGenerator("akez"), new SchluesselGenerator("akek"))
        {
        }

        public KonditionenSpeicherer(IImplementation<Akez> akezService, IImplementation<Akek> akekService,
                                     ISchluesselGenerator akezSchluessel, ISchluesselGenerator akekSchluessel)
        {
            _AkezService = akezService;
            _AkekService = akekService;
            _AkezSchluessel = akezSchluessel;
            _AkekSchluessel = akekSchluessel;
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _AkezService.InitialisiereImplementation(dbZugriff);
            _AkekService.InitialisiereImplementation(dbZugriff);
            _AkezSchluessel.InitialisiereSchluesselGenerator(dbZugriff);
            _AkekSchluessel.InitialisiereSchluesselGenerator(dbZugriff);
        }

        public FehlerObjekt SpeichereKonditionen(ServerParameter parameter, IList<Akek> akekListe)
        {
            // The akez key is drawn before saving so that every akek row below can carry it.
            var akez = new Akez
            {
                Status = ElementStatus.Neu,
                akez_mandant = parameter.Mandant,
                akez_key_akez = _AkezSchluessel.HoleSchluesselFuer(parameter),
                akez_editdat = DatumsBereitsteller.Jetzt()
            };
            // An error from saving akez does not stop the loop; errors from the akek saves are
            // added to the same FehlerObjekt.
            var fehler = _AkezService.Speichere(parameter, akez);
            foreach (var kondition in akekListe)
            {
                // Only supplier, condition group, description, discount and order are copied; key,
                // mandant and akez key are newly set, so the input objects stay unchanged. An
                // empty list yields an akez without akek rows.
                fehler.AddRange(_AkekService.Speichere(parameter, new Akek
                {
                    Status = ElementStatus.Neu,
                    akek_mandant = parameter.Mandant,
                    akek_key_akek = _AkekSchluessel.HoleSchluesselFuer(parameter),
                    akek_key_akez = akez.akez_key_akez,
                    akek_key_lief = kondition.akek_key_lief,
                    akek_key_kond = kondition.akek_key_kond,
                    akek_bezeichnung = kondition.akek_bezeichnung,
                    akek_rabatt = kondition.akek_rabatt,
                    akek_reihenfolge = kondition.akek_reihenfolge
                }));
            }
            // The key is set even when a save reported errors.
            fehler.EingefuegterSchluessel = akez.akez_key_akez.ToString();
            return fehler;
        }
    }
}
