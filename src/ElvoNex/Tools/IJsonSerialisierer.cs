namespace ElvoNex.Tools
{
    /// <summary>
    /// Liest Objekte aus JSON-Texten.
    /// </summary>
    public interface IJsonSerialisierer
    {
        /// <summary>
        /// Das Objekt des JSON-Textes; Felder werden nach ihrem Namen den Eigenschaften zugeordnet,
        /// unbekannte Felder übergangen. Ungültiges JSON wirft eine Ausnahme.
        /// </summary>
        T DeSerialisiere<T>(string json);
    }
}
