using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[19-07-2017]: Entidad que contiene el estado del login del usuario</summary>
    public class LoginSessionEntity
    {
        /// <summary>[19-07-2017]: ID del cliente</summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>[19-07-2017]: Tiempo de la sesión</summary>
        [JsonProperty(PropertyName = "tiempo")]
        public string Tiempo { get; set; }
    }
}
