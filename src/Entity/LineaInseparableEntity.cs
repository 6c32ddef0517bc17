using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>
    /// Wraps one line number so listInseparables can be an array of objects with a numero key.
    /// </summary>
    public class LineaInseparableEntity
    {
        /// <summary>[23-11-2017]: Establece o obtiene lineas inseparables</summary>
        [JsonProperty(PropertyName = "numero")]
        public string Linea { get; set; }
    }
}
