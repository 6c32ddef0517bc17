using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[18-05-2017]: Entidad login desde Token</summary>
    public class LoginEntityToken
    {
        /// <summary>[20-05-2017]: Identificación del cliente</summary>
        [JsonProperty(PropertyName = "Cedula")]
        public string Cedula { get; set; }

        /// <summary>[31-05-2017]: Contraseña de acceso a portal</summary>
        [JsonProperty(PropertyName = "Clave")]
        public string Clave { get; set; }
    }
}
