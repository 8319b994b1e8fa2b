using ElvoNex.Implementationen.Buchungen;
using Implementationen;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Berechnet eine Preisposition in der Hauswährung: arek_netto = arek_brutto × (1 −
    /// arek_rabatt/100) + arek_kosten, arek_kurs = Kurs der EK-Währung in die Hauswährung. Soll
    /// der VK berechnet werden und gibt es eine Kalkulation (arvk_aufs), ist arvk_vk_soll =
    /// arek_netto × arvk_aufs, vom Korrekturberechner gerundet; sonst wird arvk_aufs aus dem
    /// gegebenen VK errechnet (VK/EK). arvk_vk_akt folgt arvk_vk_soll. Der Rückruf wird danach
    /// gerufen; der Status (ElementStatus) bleibt für die Aufrufer am Berechner.
    /// </summary>
    public class PreisPositionsBerechner : IPreisPositionsBerechner
    {
        private readonly IKalkulationsBerechner _KalkulationsBerechner;
        public ElementStatus Status { get; private set; }
        private readonly IWaehrungsumrechner _Waehrungsumrechner;
        private readonly string _Hauswaehrung;
        private readonly IPreisKorrekturBerechner _PreisKorrekturBerechner;
        private readonly RueckrufFuerPreisPositionsAenderungenDelegate _Rueckruf;

        public PreisPosition PreisPosition { get; set; }

        public PreisPositionsBerechner(IKalkulationsBerechner kalkulationsBerechner, ElementStatus status, IWaehrungsumrechner waehrungsumrechner, string hauswaehrung, IPreisKorrekturBerechner preisKorrekturBerechner, RueckrufFuerPreisPositionsAenderungenDelegate rueckruf)
            : this(null, kalkulationsBerechner, status, waehrungsumrechner, hauswaehrung, preisKorrekturBerechner, rueckruf)
        {
        }

        public PreisPositionsBerechner(PreisPosition preisPosition, IKalkulationsBerechner kalkulationsBerechner, ElementStatus status, IWaehrungsumrechner waehrungsumrechner, string hauswaehrung, IPreisKorrekturBerechner preisKorrekturBerechner, RueckrufFuerPreisPositionsAenderungenDelegate rueckruf)
        {
            PreisPosition = preisPosition;
            _KalkulationsBerechner = kalkulationsBerechner;
            Status = status;
            _Waehrungsumrechner = waehrungsumrechner;
            _Hauswaehrung = hauswaehrung;
            _PreisKorrekturBerechner = preisKorrekturBerechner;
            _Rueckruf = rueckruf;
        }

        public decimal BerechneEkNettoAusEkbruttoUndRabattUndKosten(decimal ekBrutto, decimal rabatt, decimal ekKosten)
        {
            return RabattErmittler.BerechneEkNettoFuer(ekBrutto, rabatt, ekKosten);
        }

        public void BerechneWerteAufBasisEkBruttoUndRabattUndKalkulation(bool vkSollBerechnen, bool eckpreisRunden)
        {
            var ek = PreisPosition.Ek;
            var vk = PreisPosition.Vk;
            ek.arek_netto = RabattErmittler.BerechneEkNettoFuer(ek.arek_brutto ?? 0, ek.arek_rabatt, ek.arek_kosten);
            ek.arek_kurs = _Waehrungsumrechner.Wechselkurs(ek.arek_ek_waer, _Hauswaehrung);
            if (vkSollBerechnen && vk.arvk_aufs != 0)
            {
                vk.arvk_vk_soll = _PreisKorrekturBerechner.KorrigiereVk(ek.arek_netto.Value * vk.arvk_aufs, eckpreisRunden);
            }
            else
            {
                vk.arvk_aufs = _KalkulationsBerechner.BerechneKalkulation(ek.arek_netto.Value, 0, vk.arvk_vk_soll ?? 0);
            }
            vk.arvk_vk_akt = vk.arvk_vk_soll ?? 0;
            _Rueckruf?.Invoke(PreisPosition);
        }
    }
}
