using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using System;

namespace Implementationen.EDI
{
    /// <summary>
    /// Erzeugt die PreisPositionsBerechner Instanzen
    /// </summary>
    public class PreisPositionsBerechnerErzeuger : IPreisPositionsBerechnerErzeuger
    {
        /// <summary>
        /// Format placeholders: {0} is the method name, {1} the parameter name.
        /// </summary>
        private const string _ErrMsg = "Technischer Fehler in [PreisPositionsBerechnerErzeuger.{0}()], {1} darf nicht null oder leer sein";

        private PreisPosition _PreisPosition;
        private IWaehrungsumrechner _Waehrungsumrechner;
        private string _Hauswaer;
        private IKalkulationsBerechner _KalkulationsBerechner;
        private ElementStatus _Status;
        private IPreisKorrekturBerechner _PreisKorrekturBerechner;
        private RueckrufFuerPreisPositionsAenderungenDelegate _RueckRufBeiAenderungen;

        /// <summary>
        /// Initialisiert eine neue Instanz der PreisPositionsBerechnerErzeuger Klasse.
        /// </summary>
        /// <param name="kalkulationsBerechner"> Entspricht einen IKalkulationsBerechner der an den PreisPositionsBerechner übergeben werden soll.</param>
        /// <param name="status"> Entspricht dem ElementStatus der an den PreisPositionsBerechner übergeben werden soll </param>
        /// <param name="preisKorrekturBerechner"> Entspricht dem IPreisKorrekturBerechner der an den PreisPositionsBerechner übergeben werden soll </param>
        public PreisPositionsBerechnerErzeuger(IKalkulationsBerechner kalkulationsBerechner, ElementStatus status, IPreisKorrekturBerechner preisKorrekturBerechner)
        {
            // No change callback is stored, so calculators built by this instance get a null
            // callback.
            _PruefeUndSetzeParameter(kalkulationsBerechner, status, preisKorrekturBerechner, null);
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der PreisPositionsBerechnerErzeuger Klasse.
        /// </summary>
        /// <param name="kalkulationsBerechner"> Entspricht einen IKalkulationsBerechner der an den PreisPositionsBerechner übergeben werden soll.</param>
        /// <param name="status"> Entspricht dem ElementStatus der an den PreisPositionsBerechner übergeben werden soll </param>
        /// <param name="preisKorrekturBerechner"> Entspricht dem IPreisKorrekturBerechner der an den PreisPositionsBerechner übergeben werden soll </param>
        public PreisPositionsBerechnerErzeuger(IKalkulationsBerechner kalkulationsBerechner, ElementStatus status, IPreisKorrekturBerechner preisKorrekturBerechner, RueckrufFuerPreisPositionsAenderungenDelegate rueckRufBeiAenderungen)
        {
            // The status is taken as given; only the calculator and the correction calculator are
            // checked for null.
            _PruefeUndSetzeParameter(kalkulationsBerechner, status, preisKorrekturBerechner, rueckRufBeiAenderungen);
        }    

        /// <summary>
        /// Erzeugt eine neue PreisPositionsBerechner Instanz die alle übergebenen Parameter beinhaltet.
        /// </summary>
        /// <param name="waehrungsumrechner"> Entspricht der Parameter der dem PreisPositionsBerechner übergeben werden soll</param>
        /// <param name="hausWaehrung"> Entspricht der Parameter der dem PreisPositionsBerechner übergeben werden soll</param>
        public IPreisPositionsBerechner ErzeugePreisPositionsBerechnerFuer(IWaehrungsumrechner waehrungsumrechner, string hausWaehrung)
        {
            // The checked values are stored in fields before use, so each call replaces the
            // currency converter and house currency of any earlier call.
            _PruefeUndSetzeParameter(waehrungsumrechner, hausWaehrung);

            // This overload passes no price position, and any position stored by an earlier call
            // of the other overload is not used here.
            return new PreisPositionsBerechner(_KalkulationsBerechner, _Status, _Waehrungsumrechner, _Hauswaer, _PreisKorrekturBerechner, _RueckRufBeiAenderungen);
        }

        /// <summary>
        /// Erzeugt eine neue PreisPositionsBerechner Instanz die alle übergebenen Parameter beinhaltet.
        /// </summary>
        /// <param name="preisPosition"> Entspricht die zu berechnende Preiposition </param>
        /// <param name="waehrungsumrechner"> Entspricht der Parameter der dem PreisPositionsBerechner übergeben werden soll</param>
        /// <param name="hausWaehrung"> Entspricht der Parameter der dem PreisPositionsBerechner übergeben werden soll</param>
        public IPreisPositionsBerechner ErzeugePreisPositionsBerechnerFuer(PreisPosition preisPosition, IWaehrungsumrechner waehrungsumrechner, string hausWaehrung)
        {
            // The price position is stored too and stays in the field after the call.
            _PruefeUndSetzeParameter(preisPosition, waehrungsumrechner, hausWaehrung);

            // Built from the fields just set plus those fixed in the constructor, so the instance
            // is not safe to share between threads building calculators at once.
            return new PreisPositionsBerechner(_PreisPosition, _KalkulationsBerechner, _Status, _Waehrungsumrechner, _Hauswaer, _PreisKorrekturBerechner, _RueckRufBeiAenderungen);
        }

        /// <summary>
        /// Prüft und Setzt die übergebenen Prameter
        /// </summary>
        /// <param name="waehrungsumrechner"> Entspricht der IWaehrungsumrechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="hauswaer"> Entspricht die Hauswaehrung die überpüft und in das globale Objekt übernommen werden soll.</param>
        private void _PruefeUndSetzeParameter(IWaehrungsumrechner waehrungsumrechner, string hauswaer)
        {
            _PruefeParameter(waehrungsumrechner, hauswaer);
            _SetzeWerte(waehrungsumrechner, hauswaer);        
        }

        /// <summary>
        /// Prüft die übergebenen Parameter
        /// </summary>
        /// <param name="waehrungsumrechner"> Entspricht dem zu prüfenden IWaehrungsumrechner</param>
        /// <param name="hauswaer"> Entspricht der zu prüfenden Hauswaehrung</param>
        private static void _PruefeParameter(IWaehrungsumrechner waehrungsumrechner, string hauswaer)
        {
            // Checks run before any field is assigned, so a failed call leaves the previous values
            // in place.
            if (waehrungsumrechner == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "waehrungsumrechner"));
            }

            // An empty house currency is rejected the same way as null.
            if (string.IsNullOrEmpty(hauswaer))
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "hauswear"));
            }
        }

        /// <summary>
        /// Setzt die übergebenen Daten im globale Objekt.
        /// </summary>
        /// <param name="waehrungsumrechner"> Entspricht der IWaehrungsumrechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="hauswaer"> Entspricht die Hauswaehrung die überpüft und in das globale Objekt übernommen werden soll.</param>
        private void _SetzeWerte(IWaehrungsumrechner waehrungsumrechner, string hauswaer)
        {
            _Waehrungsumrechner = waehrungsumrechner;
            _Hauswaer = hauswaer;
        }

        /// <summary>
        /// Prüft und Setzt die übergebenen Prameter
        /// </summary>
        /// <param name="preisPosition"> Entspricht die zu überprüfende und zu setzende Preis Position</param>
        /// <param name="waehrungsumrechner"> Entspricht dem zu überprüfende und zu setzende IWaehrungsumrechner </param>
        /// <param name="hauswaer"> Entspricht die zu überprüfende und zu scheende Haswaehrung, </param>
        private void _PruefeUndSetzeParameter(PreisPosition preisPosition, IWaehrungsumrechner waehrungsumrechner, string hauswaer)
        {
            _PruefeParameter(preisPosition, waehrungsumrechner, hauswaer);
            _SetzeWerte(preisPosition, waehrungsumrechner, hauswaer);
        }

        /// <summary>
        /// Prüft die übergebenen Parameter
        /// </summary>
        /// <param name="preisPosition"> Entspricht die zu überprüfende Preis Position</param>
        /// <param name="waehrungsumrechner"> Entspricht dem zu überprüfende IWaehrungsumrechner </param>
        /// <param name="hauswaer"> Entspricht die zu überprüfende Haswaehrung, </param>
        private static void _PruefeParameter(PreisPosition preisPosition, IWaehrungsumrechner waehrungsumrechner, string hauswaer)
        {
            // Purchase and selling prices must both be present on the position, not just the
            // position itself.
            if (preisPosition == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "PreisPosition"));
            }

            if (preisPosition.Ek == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "PreisPosition.Arek"));
            }

            if (preisPosition.Vk == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "PreisPosition.Vk"));
            }

            if (waehrungsumrechner == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "waehrungsumrechner"));
            }

            if (string.IsNullOrEmpty(hauswaer))
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "hauswear"));
            }
        }

        /// <summary>
        /// Setzt die übergebenen Daten im globale Objekt.
        /// </summary>
        /// <param name="preisPosition"> Entspricht die Preis Position die überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="waehrungsumrechner"> Entspricht der IWaehrungsumrechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="hauswaer"> Entspricht die Hauswaehrung die überpüft und in das globale Objekt übernommen werden soll.</param>
        private void _SetzeWerte(PreisPosition preisPosition, IWaehrungsumrechner waehrungsumrechner, string hauswaer)
        {
            _PreisPosition = preisPosition;
            _Waehrungsumrechner = waehrungsumrechner;
            _Hauswaer = hauswaer;
        }

        /// <summary>
        /// Prüft und Setzt die übergebenen Prameter
        /// </summary>
        /// <param name="kalkulationsBerechner"> Entspricht der IKalkulationsBerechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="status"> Entspricht der ElemntStatus der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="preisKorrekturBerechner"> Entspricht den IPreisKorrekturBerechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="rueckRufBeiAenderungen"> Ist das delegat auf die Methode zum Eintragen in die Workflow-Tabellen.</param>
        private void _PruefeUndSetzeParameter(IKalkulationsBerechner kalkulationsBerechner, ElementStatus status, IPreisKorrekturBerechner preisKorrekturBerechner, RueckrufFuerPreisPositionsAenderungenDelegate rueckRufBeiAenderungen)
        {
            // The callback may be null; only the two calculators are required.
            _PruefeParameter(kalkulationsBerechner, preisKorrekturBerechner);
            _SetzeWerte(kalkulationsBerechner, status, preisKorrekturBerechner, rueckRufBeiAenderungen);
        }

        /// <summary>
        /// Prüft die übergebenen Parameter
        /// </summary>
        /// <param name="kalkulationsBerechner"> Entspricht der zu prüfende IKalkulationsBerechner.</param>
        /// <param name="preisKorrekturBerechner"> Entspricht dem zu prüfenden IPreisKorrekturBerechner.</param>
        private static void _PruefeParameter(IKalkulationsBerechner kalkulationsBerechner, IPreisKorrekturBerechner preisKorrekturBerechner)
        {
            if (kalkulationsBerechner == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "KalkulationsBerechner"));
            }

            if (preisKorrekturBerechner == null)
            {
                throw new ArgumentNullException(string.Format(_ErrMsg, "PruefeUndSetzeParameter", "preisKorrekturBerechner"));
            }
        }

        /// <summary>
        /// Setzt die übergebenen Daten im globale Objekt.
        /// </summary>
        /// <param name="kalkulationsBerechner"> Entspricht der IKalkulationsBerechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="status"> Entspricht der ElemntStatus der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="preisKorrekturBerechner"> Entspricht den IPreisKorrekturBerechner der überpüft und in das globale Objekt übernommen werden soll.</param>
        /// <param name="rueckRufBeiAenderungen"> Das Delegat auf die Rückrufmethode.</param>
        private void _SetzeWerte(IKalkulationsBerechner kalkulationsBerechner, ElementStatus status, IPreisKorrekturBerechner preisKorrekturBerechner, RueckrufFuerPreisPositionsAenderungenDelegate rueckRufBeiAenderungen)
        {
            _KalkulationsBerechner = kalkulationsBerechner;
            _Status = status;
            _PreisKorrekturBerechner = preisKorrekturBerechner;
            _RueckRufBeiAenderungen = rueckRufBeiAenderungen;
        }
    }
}
