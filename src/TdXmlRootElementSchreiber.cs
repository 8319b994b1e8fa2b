using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Keeps state per instance; one instance should open and close one document.
    /// </summary>
    public class TdXmlRootElementSchreiber : ITdXmlRootElementSchreiber
    {
        #region ElementNichtGeschlossen-Eigenschaft

        /// <summary>
        /// Gibt an, ob das Root-Element geöffnet und noch nicht geschlossen ist
        /// </summary>
        private bool _ElementNichtGeschlossen;
        #endregion
        #region Methoden
        /// <summary>
        /// Öffnet das Root-Element
        /// </summary>
        /// <returns></returns>
        public FehlerObjekt SchreibeRootElement(IXmlDateiSchreiber xmlDateiSchreiber)
        {
            // Reset first so that a failed open is never closed later.
            _ElementNichtGeschlossen = false;
            var dateiErstellt = xmlDateiSchreiber.WriteStartElement("EDI");
            if (dateiErstellt.HatFehler())
                return dateiErstellt;

            _ElementNichtGeschlossen = true;
            return new FehlerObjekt();
        }
        /// <summary>
        /// Schliesst das Root-Element, falls es noch offen ist
        /// </summary>
        /// <param name="xmlDateiSchreiber"></param>
        /// <returns></returns>
        public FehlerObjekt SchliesseRootElement(IXmlDateiSchreiber xmlDateiSchreiber)
        {
            if (xmlDateiSchreiber == null)
                return new FehlerObjekt("Kein XmlDateiSchreiber bei SchliesseRootElement.", null);

            // Closing when nothing is open is not an error, so this may be called unconditionally
            // in cleanup paths.
            if (!_ElementNichtGeschlossen)
                return new FehlerObjekt();

            var fehlerAbschluss = xmlDateiSchreiber.WriteEndElement();
            if (fehlerAbschluss.HatFehler())
                return fehlerAbschluss;

            // Cleared only after a successful close, so a failed close can be retried.
            _ElementNichtGeschlossen = false;
            return new FehlerObjekt();
        }
        #endregion Methoden
    } // class TdXmlRootElementSchreiber
}
