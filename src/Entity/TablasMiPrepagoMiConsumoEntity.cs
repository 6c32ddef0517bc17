/*
 * One consumption row read from JSON with short keys. Date and time come as separate strings, and
 * the key "dm" fills DuracionMegasUsadas; nothing here parses any of them.
 */
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class TablasMiPrepagoMiConsumoEntity
    {
        [JsonProperty(PropertyName = "tipo")]
        public string Tipo { get; set; }

        [JsonProperty(PropertyName = "destino")]
        public string Destino { get; set; }

        [JsonProperty(PropertyName = "fecha")]
        public string Fecha { get; set; }

        [JsonProperty(PropertyName = "hora")]
        public string Hora { get; set; }

        [JsonProperty(PropertyName = "dm")]
        public string DuracionMegasUsadas { get; set; }
    }
}
