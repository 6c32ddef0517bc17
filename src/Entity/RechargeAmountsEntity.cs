/*
 * Maps a recharge-amount JSON object; "id" and "monto" both deserialize as strings.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class RechargeAmountsEntity
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }
        [JsonProperty(PropertyName = "monto")]
        public string monto { get; set; }
    }
}
