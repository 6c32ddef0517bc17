using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[18-08-2017]: Entidad Maximo numero de mensajes por cliente</summary>
    public class MaximoNumMensajesEntity
    {
        /// <summary>[18-08-2017]: Valor maximo</summary>
        [JsonProperty(PropertyName = "cantidad")]
        public int Cantidad { get; set; }

        /// <summary>[01-08-2017]: Nombre del valor</summary>
        [JsonProperty(PropertyName = "nombre")]
        public string Nombre { get; set; }
    }
}
