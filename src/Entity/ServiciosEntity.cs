/*
 * A name and number pair, both strings, bound to the keys "name" and "number".
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class ServiciosEntity
    {
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "number")]
        public string number { get; set; }
    }
}
