/*
 * Device registration body carrying a platform name, a handle and an array of tags; Tags stays
 * null unless set, since neither an initializer nor the constructor fills it.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class RegisterDeviceHubEntity
    {
        [JsonProperty(PropertyName = "Platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "Handle")]
        public string Handle { get; set; }

        [JsonProperty(PropertyName = "Tags")]
        public string [] Tags{ get; set; }

        public RegisterDeviceHubEntity()
        {
        }
    }
}
