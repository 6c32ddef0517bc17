/*
 * User registration fields sent as JSON. Email goes out as "Correo" and Password as "Clave", while
 * the other mapped keys match their property names.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class RegistroUsuarioEntity
    {
        [JsonProperty(PropertyName = "Nombres")]
        public string Nombres { get; set; }

        [JsonProperty(PropertyName = "PrimerApellido")]
        public string PrimerApellido { get; set; }

        [JsonProperty(PropertyName = "SegundoApellido")]
        public string SegundoApellido { get; set; }

        /// <summary>
        /// TipoDocumento has no JsonProperty, so it serializes under its own name.
        /// </summary>
        public string TipoDocumento { get; set; }

        [JsonProperty(PropertyName = "NumeroDocumento")]
        public string NumeroDocumento { get; set; }

        [JsonProperty(PropertyName = "Correo")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "Clave")]
        public string Password { get; set; }
    }
}
