using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Setzt die Sohle um.
    /// </summary>
    public class UmsetzerSohle : UmsetzerStammdatenBasis<Sohl, ISohlService>
    {
        #region Ctor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UmsetzerSohle"/> Klasse. 
        /// </summary>
        public UmsetzerSohle() : base(new SohlImplementation())
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UmsetzerSohle"/> Klasse.
        /// </summary>
        /// <param name="service">Die Instanz des Services.</param>
        public UmsetzerSohle(ISohlService service)
            : base(service)
        {
        }

        #endregion

        /// <summary>
        /// Left empty, so unmatched sole values are not noted anywhere.
        /// </summary>
        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
        }

        /// <summary>
        /// Left empty, so this converter performs no lookup of its own before the base class
        /// handles the property.
        /// </summary>
        protected override void _SetzeUm()
        {
        }

        protected override void _UebernehmeEigenschaft()
        {
            _Artikel.Ausfuehrung.aaus_sohle = _AktuelleEigenschaft.Id;
        }
    }
}
