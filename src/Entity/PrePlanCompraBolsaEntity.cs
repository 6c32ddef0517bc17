/*
 * Holds one purchasable bundle as described by JSON with PascalCase and underscore keys, plus
 * three fields filled locally. Each quantity comes as a string paired with a separate unit field,
 * so a value is read together with its unit, for example DatosCantidad with DatosTipoUnidad.
 * Vigencia is the only numeric property, so a non-numeric JSON value there makes deserialization
 * fail.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class PrePlanCompraBolsaEntity
    {
        [JsonProperty(PropertyName = "Valor")]
        public string Valor { get; set; }

        [JsonProperty(PropertyName = "Vigencia")]
        public int Vigencia { get; set; }

        [JsonProperty(PropertyName = "ProductId")]
        public string ProductId { get; set; }

        [JsonProperty(PropertyName = "ProdItemId")]
        public string ProdItemId { get; set; }

        [JsonProperty(PropertyName = "PortId")]
        public string PortId { get; set; }

        [JsonProperty(PropertyName = "RefillProfileID")]
        public string RefillProfileID { get; set; }

        [JsonProperty(PropertyName = "OfferID")]
        public string OfferID { get; set; }

        [JsonProperty(PropertyName = "Datos4GLTE_Cantidad")]
        public string Datos4gCantidad { get; set; }

        [JsonProperty(PropertyName = "Datos4GLTE_TipoUnidad")]
        public string Datos4gTipoUnidad { get; set; }

        [JsonProperty(PropertyName = "Datos_Cantidad")]
        public string DatosCantidad { get; set; }

        [JsonProperty(PropertyName = "Datos_TipoUnidad")]
        public string DatosTipoUnidad { get; set; }

        [JsonProperty(PropertyName = "Minutos_Cantidad")]
        public string MinutosCantidad { get; set; }

        [JsonProperty(PropertyName = "LlamadasWhastapp_Cantidad")]
        public string LLamadasWhatsappCantidad { get; set; }

        [JsonProperty(PropertyName = "LlamadasWhastapp_TipoUnidad")]
        public string LLamadasWhatsappTipoUnidad { get; set; }

        /// <summary>
        /// Linea, Cedula and Saldo have no JsonProperty; they serialize under their own names and
        /// are not among the keys mapped above.
        /// </summary>
        public string Linea { get; set; }

        public string Cedula { get; set; }

        public string Saldo { get; set; }

    }
}
