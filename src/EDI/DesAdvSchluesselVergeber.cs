using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff.Edi;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;


namespace Implementationen.EDI
{
    /// <summary>
    /// Assigns header keys, position keys and position numbers to an advice. It keeps state between
    /// calls: the lists of handled positions and assignments are never cleared, so one instance
    /// carries matches over into later advices.
    /// </summary>
    public class DesAdvSchluesselVergeber : IDesAdvSchluesselVergeber
    {
        #region Felder

        private const string _DesAdvImportArt = "E, P";

        private readonly ISchluesselGeneratorBasis _SchluesselGeneratorBasis;
        private readonly IDiprMapper _DiprMapper;
        private readonly IList<Desp> _ListeBearbeiteterPositionen = new List<Desp>();
        private readonly IList<DiprDespZuordnung> _ListeDiprDespZuordnungen = new List<DiprDespZuordnung>(); 
        private DesAdv _DesAdv;
        private int _KeyDesk;
        private IList<Dipr> _ListeKatalogartikel;
        private ServerParameter _AktuelleServerParameter;
        
        #endregion


        #region Konstruktoren 

        public DesAdvSchluesselVergeber()
        {
            _SchluesselGeneratorBasis = DatenMapperFabrikBackendBasis.Erzeuge<ISchluesselGeneratorBasis>();
            _DiprMapper = DatenMapperFabrikDatenzugriffEdi.Erzeuge<IDiprMapper>();
        }

        public DesAdvSchluesselVergeber(ISchluesselGeneratorBasis schluesselGeneratorBasis, IDiprMapper diprMapper)
        {
            _SchluesselGeneratorBasis = schluesselGeneratorBasis;
            _DiprMapper = diprMapper;
        }

        #endregion


        #region Methoden

        /// <summary>
        ///     Prüft, ob die benötigten Schlüsselwerte in den Auftrags- und Reserveschlüsseln existieren.Falls nicht,
        ///     werden sie erzeugt und eingepasst.
        /// </summary>
        /// <param name="parameter">Aktuelle Parameter, hier z.B. für den Mandanten und Benutzer</param>
        /// <param name="desAdv">Der zu prüfende DES-Advice</param>
        /// <returns>Der eingefügte bzw. überprüfte DES-Advice</returns>
        public DesAdv TrageGueltigeSchluesselwerteEin(ServerParameter parameter, DesAdv desAdv)
        {
            _AktuelleServerParameter = parameter;
            _WurdeEinGueltigesDesAdvObjektUebergeben(desAdv);
            _DesAdv = desAdv;
            if (_FehlenNochSchluesselwerte())
            {
                _GueltigeSchluesselwerteBestimmenUndEintragen();
            }
            return _DesAdv;
        }

        /// <summary>
        ///     Prüft, ob noch Schlüsselwerte fehlen
        /// </summary>
        /// <returns>true für fehlende Schlüssel</returns>
        private bool _FehlenNochSchluesselwerte()
        {
            // Keys are assigned only if the header or at least one position lacks them. A fully
            // keyed advice is returned unchanged.
            return !_HatDerAuftragsKopfEinenGueltigenSchluessel() || !_DesAdv.AuftragsPositionen.All(_HatDiePositionGueltigeSchluessel);
        }

        /// <summary>
        ///     Prüft, ob der DES-Advice im Auftragskopf bereits einen gültigen Keys enthält
        /// </summary>
        /// <returns>true für eingetragene Schlüssel</returns>
        private bool _HatDerAuftragsKopfEinenGueltigenSchluessel()
        {
            return _DesAdv.AuftragsKopf.desk_key_desk > 0;
        }

        /// <summary>
        ///     Prüft, ob die DesAdv-Position bereits gültige Keys (Reservekeys) enthält
        /// </summary>
        /// <param name="desp">Die zu prüfende Position</param>
        /// <returns>true für Reservekeys in der Position</returns>
        private bool _HatDiePositionGueltigeSchluessel(Desp desp)
        {
            // A position counts as keyed only if all three values are positive. One zero or
            // negative value gets new keys for all three.
            return desp.desp_key_desk > 0 && desp.desp_key_desp > 0 && desp.desp_position > 0;
        }

        /// <summary>
        ///     Ermittelt die gültigen Schlüssel für den Auftragskopf und die Auftragspositionen
        /// </summary>
        private void _GueltigeSchluesselwerteBestimmenUndEintragen()
        {
            if (!_HatDerAuftragsKopfEinenGueltigenSchluessel())
            {
                _NeuenSchluesselFuerDenAuftragskopfErmittelnUndEintragen();
            }
            else
            {
                //Kunden können gültige Keys eintragen
                _KeyDesk = _DesAdv.AuftragsKopf.desk_key_desk;
            }

            // This query is evaluated lazily while the loop runs. Each handled position gets keys
            // and then drops out of the filter, and the changed key values feed the Max lookups of
            // the positions that follow.
            var positionenOhneSchluessel = _DesAdv.AuftragsPositionen.Where(desp => !_HatDiePositionGueltigeSchluessel(desp));
            foreach (var desp in positionenOhneSchluessel)
            {
                _NeueSchluesselFuerDiePositionErmittelnUndEintragen(desp);
            }
        }

        private void _NeuenSchluesselFuerDenAuftragskopfErmittelnUndEintragen()
        {
            _KeyDesk = _ErmittleNeuenKeyDesk();
            _DesAdv.AuftragsKopf.desk_key_desk = _KeyDesk;
        }

        /// <summary>
        ///     Tägt die geltigen Schlüsselwerte für die angegebene Position ein
        /// </summary>
        /// <param name="desp">Die Position, welche mit gültigen Schlüsselwerten versehen werden soll</param>
        private void _NeueSchluesselFuerDiePositionErmittelnUndEintragen(Desp desp)
        {
            // The order matters: the position number is derived from the key just assigned in the
            // line below.
            desp.desp_key_desk = _KeyDesk;
            desp.desp_key_desp = _ErmittleKeyDesp(desp);
            desp.desp_position = _ErmittleNeuePositionsNummer(desp.desp_key_desp);
            _ListeBearbeiteterPositionen.Add(desp);
        }

        /// <summary>
        /// Ermittelt den jeweils nächsten Wert für desp for die angegebene desp-Nr
        /// </summary>
        /// <param name="keyDesp">Positionsschlüssel, für die der nächste Wert gesucht werden soll</param>
        private int _ErmittleNeuePositionsNummer(int keyDesp)
        {
            // This counts up within one key. For example, if positions with key 3 have numbers 1
            // and 2, the next one gets 3. The current position already carries the key, so the set
            // is never empty; its own old number is included in the Max.
            return _DesAdv.AuftragsPositionen.Where(desp => desp.desp_key_desp == keyDesp).Max(pos => pos.desp_position) + 1;
        }

        private int _ErmittleKeyDesp(Desp desp)
        {
            if (!_IstDerArtikelEingetragen(desp))
            {
                return _ErmittleKeyDespFuerEinePositionOhneArtikel(desp);
            }
            return _ErmittleKeyDespFuerEinePositionMitArtikel(desp);
        }

        private bool _IstDerArtikelEingetragen(Desp desp)
        {
            // An article counts as entered only if the group key is positive and the variant key
            // is non-null and non-zero.
            return (desp.desp_key_agru > 0 && desp.desp_key_agru.HasValue &&
                    desp.desp_key_aaus != null && desp.desp_key_aaus != 0 && desp.desp_key_aaus.HasValue);
        }

        /// <summary>
        ///     Ermittelt für eine Position ohne Artikelzuordnung den jeweils nächsten Schlüssel für die Artikelposition. 
        ///     Wird ein Artikel identifiziert, so wird anhand der Artikelnummer versucht, eine andere wie diese zuordnung zu ermitteln.
        /// </summary>
        /// <param name="desp">Position mit/ohne Artikelzuordnung</param>
        /// <returns>Nächster Key für die Position</returns>
        private int _ErmittleKeyDespFuerEinePositionOhneArtikel(Desp desp)
        {
            _ErmittleKatalogArtikel(desp);
            // If no catalogue article matches the EAN, the position always gets a fresh key with
            // no assignment recorded.
            if (_ListeKatalogartikel == null || _ListeKatalogartikel.Count == 0)
            {
                return _ErmittleNeuenKeyDesp();
            }
            var zuordnung = _ErmittlePosMitIdentischenDiprSchluesseln();
            if (zuordnung != null)
            {
                return zuordnung.DespPosition.desp_key_desp;
            }
            return _ErmittleNeuenKeyDespUndTrageNeueDieZuordnungEin(desp);
        }

        private int _ErmittleNeuenKeyDespUndTrageNeueDieZuordnungEin(Desp desp)
        {
            var neuerDespKey = _ErmittleNeuenKeyDesp();
            
            _ListeDiprDespZuordnungen.Add(new DiprDespZuordnung
            {
                DiprPosition = _ListeKatalogartikel.First(),
                DespPosition = new Desp
                {
                    desp_eannr = desp.desp_eannr,
                    desp_key_desk = desp.desp_key_desk,
                    desp_key_desp = neuerDespKey
                }
            });
            return neuerDespKey;
        }

        private DiprDespZuordnung _ErmittlePosMitIdentischenDiprSchluesseln()
        {
            // Single throws if two stored assignments match the same catalogue article. Only the
            // first catalogue article is ever stored per new key, which keeps matches unique.
            return _ListeKatalogartikel.Where(dipr => _ListeDiprDespZuordnungen.Any(zuordnung => _StimmenDieDiprSchluesselUeberein(zuordnung, dipr))).Select(dipr => _ListeDiprDespZuordnungen.Single(zuordnung => _StimmenDieDiprSchluesselUeberein(zuordnung, dipr))).FirstOrDefault();
        }

        private bool _StimmenDieDiprSchluesselUeberein(DiprDespZuordnung zuordnung, Dipr dipr)
        {
            return zuordnung.DiprPosition.dipr_mandant == dipr.dipr_mandant
                   && zuordnung.DiprPosition.dipr_key_dimk == dipr.dipr_key_dimk
                   && zuordnung.DiprPosition.dipr_imp_art == dipr.dipr_imp_art
                   && zuordnung.DiprPosition.dipr_SatzNr == dipr.dipr_SatzNr
                   && zuordnung.DiprPosition.dipr_ausfuehrung == dipr.dipr_ausfuehrung;
        }

        private void _ErmittleKatalogArtikel(Desp desp)
        {
            // Only catalogue rows of the import types in _DesAdvImportArt are searched, by the
            // position's EAN.
            _ListeKatalogartikel = _DiprMapper.HoleAlleFuerArtikelMitEanUndImportArt(_AktuelleServerParameter, desp.desp_eannr, _DesAdvImportArt);
        }

        /// <summary>
        /// Liefert den Key für die Position, welche für den Atikel und die Paketnummer bereits bearbeitet wurde.
        /// </summary>
        /// <param name="desp">Enthält Artikelschlüssel und Paketnummer</param>
        /// <returns>Key der Displ-Position</returns>
        private int _ErmittleKeyDespZuArtikelUndPaketnummer(Desp desp)
        {
            return _ListeBearbeiteterPositionen.First(pos => _StimmenDieArtikelUndDiePaketnummerUeberein(pos, desp)).desp_key_desp;
        }

        private bool _WurdeBereitsEinArtikelMitDerPaketnummerBearbeitet(Desp desp)
        {
            var x = _ListeBearbeiteterPositionen.Any(pos => _StimmenDieArtikelUndDiePaketnummerUeberein(pos, desp));
            return x;
        }

        private bool _StimmenDieArtikelUndDiePaketnummerUeberein(Desp pos, Desp desp)
        {
            // Positions with the same article and parcel share one key. The same article in a
            // different parcel gets a new key.
            return pos.desp_key_agru == desp.desp_key_agru 
                && pos.desp_key_aaus == desp.desp_key_aaus 
                && pos.desp_paketnummer == desp.desp_paketnummer;
        }

        private int _ErmittleKeyDespFuerEinePositionMitArtikel(Desp desp)
        {
            if (!_WurdeBereitsEinArtikelMitDerPaketnummerBearbeitet(desp))
            {
                return _ErmittleNeuenKeyDesp();
            }
            return _ErmittleKeyDespZuArtikelUndPaketnummer(desp);
        }

        /// <summary>
        ///     Ermittelt den nächst "freien" KeyDesp (desp) einer Auftragsposition
        /// </summary>
        /// <returns>Der nächste freie KeyDesp</returns>
        private int _ErmittleNeuenKeyDesp()
        {
            // The next key is the highest key in the advice plus one. For example, if the keys are
            // 0, 4 and 2, the result is 5. Keys come from the advice itself, not from a generator.
            var maxKeyDesp = _DesAdv.AuftragsPositionen.Max(pos => pos.desp_key_desp);
            return maxKeyDesp + 1;
        }

        /// <summary>
        ///     Ermittelt den nächst "freien" KeyDesk (desk) eines Auftragskopfes
        /// </summary>
        /// <returns>Der nächste freie KeyDesk</returns>
        private int _ErmittleNeuenKeyDesk()
        {
            // Header keys come from the key generator for "desk", unlike position keys, which are
            // counted inside the advice.
            return _SchluesselGeneratorBasis.HoleSchluesselFuer(_AktuelleServerParameter, "desk");
        }

        /// <summary>
        /// Stellt sicher, dass der Value(desAdv) nicht null ist.
        /// </summary>
        /// <param name="desAdv">Das zu pruefende DesAdv-Objekt</param>
        /// <exception cref="ArgumentNullException">Wird geworfen, wenn der desAdv nicht initialisiert wurde</exception>
        private void _WurdeEinGueltigesDesAdvObjektUebergeben(DesAdv desAdv)
        {
            if (desAdv == null)
            {
                // A missing advice raises ArgumentNullException. A missing header or position list
                // raises NullReferenceException with a resource text.
                throw new ArgumentNullException("desAdv");
            }
            if (desAdv.AuftragsKopf == null)
            {
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvAuftragsKopfIstNull"]);
            }
            if (desAdv.AuftragsPositionen == null)
            {
                throw new NullReferenceException(StaticsResourcen.Resourcen["desAdvPositionslisteIstNull"]);
            }
        }

        #endregion

        private class DiprDespZuordnung
        {
            public Dipr DiprPosition;
            public Desp DespPosition;
        }
    }
}
