/*
 * Maps the login JSON response: account settings, the client's lines, a message id read from
 * "id_Mensaje", and a login flag. Usuario has no JsonProperty attribute, so only a key of its own
 * name fills it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[18-05-2017]: Entidad llena objeto JSON para login</summary>
    public class LoginEntity
    {
        [JsonProperty(PropertyName = "settings")]
        public MiCuentaEntity Settings { get; set; }

        [JsonProperty(PropertyName = "lineas")]
        public List<MisLineasEntity> Lineas { get; set; }

        /// <summary>[22-05-2017]: Mensaje</summary>
        [JsonProperty(PropertyName = "id_Mensaje")]
        public string mensaje { get; set; }

        /// <summary>[07-06-2017]: Login</summary>
        [JsonProperty(PropertyName = "login")]
        public bool login { get; set; }

        /// <summary>[11-09-2017]: Usuario</summary>
        public string Usuario { get; set; }
    }
}
