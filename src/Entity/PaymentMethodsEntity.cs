/*
 * Maps a payment-method JSON object whose "id", "metodo" and "estado" fields are all kept as
 * strings.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class PaymentMethodsEntity
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }
        [JsonProperty(PropertyName = "metodo")]
        public string metodo { get; set; }
        [JsonProperty(PropertyName = "estado")]
        public string estado { get; set; }
    }
}
