/*
 * Pairs an id with an amount, both strings bound to the lowercase keys "id" and "monto".
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class MontoEntity
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }


        [JsonProperty(PropertyName = "monto")]
        public string Monto { get; set; }

    }
}
