/*
 * Password reset body: Usuario is sent under "Cedula", Email under "Correo" and NewPassword under
 * "NuevaClave", along with a Codigo value.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class RestablecerPassEntity
    {
        [JsonProperty(PropertyName = "Cedula")]
        public string Usuario { get; set; }

        [JsonProperty(PropertyName = "Correo")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "NuevaClave")]
        public string NewPassword { get; set; } 

        [JsonProperty(PropertyName = "Codigo")]
        public string Codigo { get; set; }
    }
}
