/*
 * Turns one EAS text into a product-group key for a given supplier by asking the property resolver
 * for the key whose name matches that text as an Aikfnr property. WandleEasInWarengruppeFuer
 * checks the server parameter, stores the inputs, clears Warengruppe and then runs the lookup, so
 * callers read Warengruppe and Eas afterwards. An empty or null EAS text leaves Warengruppe as the
 * empty string.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
    public class UmsetzerWarengruppeEas : IUmsetzerWarengruppeEas
    {
        public string Warengruppe { get; set; }
        public string Eas { get; set; }
        private ServerParameter _ServerParameter;
        private readonly IEigenschaftsErmittlerKums _EigenschaftsErmittlerKums;
        private int _KeyLief;

        /// <summary>
        /// The parameterless constructor creates its own concrete resolver, while the second
        /// constructor accepts any implementation.
        /// </summary>
        public UmsetzerWarengruppeEas() : this(new EigenschaftsErmittlerKums())
        {
            
        }

        public UmsetzerWarengruppeEas(IEigenschaftsErmittlerKums eigenschaftsErmittlerKums)
        {
            _EigenschaftsErmittlerKums = eigenschaftsErmittlerKums;
        }

        public void WandleEasInWarengruppeFuer(ServerParameter serverParameter, string eas,int keyLief)
        {
            _PruefeParameter(serverParameter);
            _SpeichereParameter(serverParameter, eas, keyLief);
            // Clearing first means that an empty EAS text gives an empty result rather than the
            // group from the previous call.
            _BelegeDieWarengruppeMitEinemLeerStringVor();
            _ErmittleDieWarengruppe();
        }

        private void _PruefeParameter(ServerParameter serverParameter)
        {
            if(serverParameter == null)
                throw new System.ArgumentNullException("serverParameter");
        }

        private void _SpeichereParameter(ServerParameter serverParameter,string eas,int keyLief)
        {
            _ServerParameter = serverParameter;
            _KeyLief = keyLief;
            Eas = eas;
        }

        private void _BelegeDieWarengruppeMitEinemLeerStringVor()
        {
            Warengruppe = string.Empty;
        }

        private void _ErmittleDieWarengruppe()
        {
            if (_WurdeKeineEasWarengruppeAngegeben())
                return;

            Warengruppe = _EigenschaftsErmittlerKums.ErmittleSchluesselUeberBezeichnungFuer(_ServerParameter, _ErzeugeUmsetzungseigenschaft(), _KeyLief);
        }

        private bool _WurdeKeineEasWarengruppeAngegeben()
        {
            return string.IsNullOrEmpty(Eas);
        }

        /// <summary>
        /// The EAS text is wrapped as an Aikfnr property because the resolver looks up keys by
        /// property type and name.
        /// </summary>
        private Implementationen.EDI.Umsetzungseigenschaft _ErzeugeUmsetzungseigenschaft()
        {
            return new Umsetzungseigenschaft() { Eigenschaft = Artikeleigenschaft.Aikfnr, Bezeichnung = Eas };
        }
    }
}
