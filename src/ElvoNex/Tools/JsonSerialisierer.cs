/*
 * Hands the JSON text to Newtonsoft.Json's JsonConvert with its default settings.
 */
using Newtonsoft.Json;

namespace ElvoNex.Tools
{
    /// <inheritdoc/>
    public class JsonSerialisierer : IJsonSerialisierer
    {
        public T DeSerialisiere<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
