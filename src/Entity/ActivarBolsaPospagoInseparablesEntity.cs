/*
 * Carries the request fields for activating a postpaid package, all as strings: each property is
 * written under the JSON key in its JsonProperty attribute, so IdTipoLinea goes out as tipoLinea
 * and RefillProfileId as RefillProfileID.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class ActivarBolsaPospagoInseparablesEntity
    {

        [JsonProperty(PropertyName = "Linea")]
        public string Linea { get; set; }

        [JsonProperty(PropertyName = "IdBolsa")]
        public string IdBolsa { get; set; }

        [JsonProperty(PropertyName = "ProdItemId")]
        public string ProdItemId { get; set; }

        [JsonProperty(PropertyName = "PortId")]
        public string PortId { get; set; }

        [JsonProperty(PropertyName = "RefillProfileID")]
        public string RefillProfileId { get; set; }

        [JsonProperty(PropertyName = "tipoLinea")]
        public string IdTipoLinea { get; set; }

        /// <summary>
        /// With no attribute here, Newtonsoft uses the property name Usuario itself as the key.
        /// </summary>
        public string Usuario { get; set; }

        [JsonProperty(PropertyName = "Vigencia")]
        public string Vigencia { get; set; }

        [JsonProperty(PropertyName = "ValorBolsa")]
        public string ValorBolsa { get; set; }
    }
}
