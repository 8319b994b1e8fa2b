using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using System;

namespace Implementationen.EDI
{
    /// <summary>
    /// Diese Klasse wandelt eine EAN in eine entsprechend zugeordnete Pos_Ref um.
    /// </summary>
    /// <remarks>
    /// Die EDI-Spezifikation schreibt vor, dass bei einigen Eigenschaften (Tabelle CC366) der Primärschlüssel der Tabelle in Form von
    /// POS-REF übergeben werden muss. Da dies bei der Schnittstelle EDIFACT jedoch nicht möglich ist, darf hier nur die EAN gesetzt werden.
    /// Aus der EAN wird in dieser Klasse die entsprechende POS-REF ermittelt und im ExportObjekt gesetzt.
    /// </remarks>
    public class EanInPosRefWandler : IEanInPosRefWandler
    {
        /// <summary>
        /// Sizes with their barcodes; the list is held, not copied.
        /// </summary>
        private readonly IList<Aean> _EanGroessenliste;

        public EanInPosRefWandler(IList<Aean> eanGroessenliste)
        {
            _EanGroessenliste = eanGroessenliste;
        }

        /// <see cref="IEanInPosRefWandler.ErmittlePosRefFuer"/>
        public byte ErmittlePosRefFuer(string ean)
        {
            _PruefeParameter();

            // Leading zeros are ignored on both sides, so "04012345" matches "4012345"; no match
            // returns 0, and a null ean depends on the extension method.
            var posRef = _EanGroessenliste
                .Where(x => x.aean_ean13.EntferneFuehrendeNullen() == ean.EntferneFuehrendeNullen())
                .Select(x => x.aean_pos_ref).FirstOrDefault();

            return posRef;
        }

        private void _PruefeParameter()
        {
            // The list is checked on every call, not when the instance is built.
            if(_EanGroessenliste == null)
            {
                throw new ArgumentNullException("EanGroessenliste");
            }
        }
    }
}
