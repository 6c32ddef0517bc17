using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[24-08-2017]: Entidad llena labels y mensajes fijos de las vistas</summary>
    public class LabelsVistasAppEntity
    {
        /// <summary>[24-08-2017]: ID del label</summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>[24-08-2017]: Nombre del label para identificarlo</summary>
        [JsonProperty(PropertyName = "nombre")]
        public string Nombre { get; set; }

        /// <summary>[24-08-2017]: Mensaje del label</summary>
        [JsonProperty(PropertyName = "mensaje")]
        public string Mensaje { get; set; }
    }
}
