/*
 * Produces a new random GUID on each call through IGuidErzeuger.
 */
using System;

namespace Implementationen
{
    /// <inheritdoc/>
    public class GuidErzeuger : IGuidErzeuger
    {
        public Guid ErzeugeGuid()
        {
            return Guid.NewGuid();
        }
    }
}
