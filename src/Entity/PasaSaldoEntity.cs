/*
 * Request body for moving a balance between two lines, with the amount and both line numbers sent
 * as strings.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class PasaSaldoEntity
    {
        [JsonProperty(PropertyName = "valor")]
        public string Valor { get; set; }

        [JsonProperty(PropertyName = "lineaOrigen")]
        public string LineaOrigen { get; set; }

        [JsonProperty(PropertyName = "lineaDestino")]
        public string LineaDestino { get; set; }
    }
}
