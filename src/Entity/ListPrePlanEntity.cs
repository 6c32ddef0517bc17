/*
 * Holds one prepaid plan from a JSON list. It has identifiers, value and validity, then four
 * display items: minutes, 4G LTE data, WhatsApp calls and data. Each item has a title, an image,
 * an amount and, for most, a unit, followed by refill profile and offer ids. The
 * ItemNImageResource ints carry no JsonProperty attribute, so they bind only to keys named like
 * the property.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[06-06-2017]: Lista de planes prepago</summary>
    public class ListPrePlanEntity
    {
        /// <summary>[06-06-2017]: Id</summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>[06-06-2017]: Nombre de la bolsa</summary>
        [JsonProperty(PropertyName = "nombreBolsa")]
        public string NombreBolsa { get; set; }

        /// <summary>[06-06-2017]: Tipo de linea</summary>
        [JsonProperty(PropertyName = "tipoLinea")]
        public string IdTipoLinea { get; set; }

        /// <summary>[06-06-2017]: Valor</summary>
        [JsonProperty(PropertyName = "valor")]
        public int Valor { get; set; }

        /// <summary>[06-06-2017]: Vigencia</summary>
        [JsonProperty(PropertyName = "vigencia")]
        public int Vigencia { get; set; }
		[JsonProperty(PropertyName = "productId")]
		public string ProductId { get; set; }
		[JsonProperty(PropertyName = "prodItemId")]
		public string ProdItemId { get; set; }
		[JsonProperty(PropertyName = "portId")]
		public string PortId { get; set; }

		[JsonProperty(PropertyName = "minutos_Titulo1")]
		public string Item1Text1 { get; set; }

		[JsonProperty(PropertyName = "minutos_Imagen")]
		public string Item1Imagen { get; set; }
        /// <summary>
        /// An integer image resource kept beside the Item1Imagen string. It stays 0 when the JSON
        /// has no key of its own name.
        /// </summary>
        public int Item1ImageResource { get; set; }

        /// <summary>
        /// Item1Cantidad and Item3Cantidad are int, while Item2Cantidad and Item4Cantidad are
        /// string. A non-numeric minutes or calls amount in the JSON makes Newtonsoft fail the
        /// conversion.
        /// </summary>
        [JsonProperty(PropertyName = "minutos_Cantidad")]
		public int Item1Cantidad { get; set; }

        [JsonProperty(PropertyName = "minutos_Titulo2")]
		public string Item1Text2 { get; set; }


        [JsonProperty(PropertyName = "datos4GLTE_Titulo1")]
		public string Item2Text1 { get; set; }

		[JsonProperty(PropertyName = "datos4GLTE_Imagen")]
		public string Item2Imagen { get; set; }
        public int Item2ImageResource { get; set; }

        [JsonProperty(PropertyName = "datos4GLTE_Cantidad")]
		public string Item2Cantidad { get; set; }

        [JsonProperty(PropertyName = "datos4GLTE_TipoUnidad")]
        public string Item2TipoUnidad { get; set; }

        [JsonProperty(PropertyName = "datos4GLTE_Titulo2")]
		public string Item2Text2 { get; set; }



        [JsonProperty(PropertyName = "llamadasWhastapp_Titulo1")]
		public string Item3Text1 { get; set; }

		[JsonProperty(PropertyName = "llamadasWhastapp_Imagen")]
		public string Item3Imagen { get; set; }
        public int Item3ImageResource { get; set; }

        /// <summary>
        /// The amount and unit keys for item 3 start with a capital L, unlike its title and image
        /// keys. On read, Newtonsoft falls back to a case-insensitive match.
        /// </summary>
        [JsonProperty(PropertyName = "LlamadasWhastapp_Cantidad")]
		public int Item3Cantidad { get; set; }

		[JsonProperty(PropertyName = "LlamadasWhastapp_TipoUnidad")]
		public string Item3TipoUnidad { get; set; }


        [JsonProperty(PropertyName = "datos_Titulo1")]
		public string Item4Text1 { get; set; }

		[JsonProperty(PropertyName = "datos_Imagen")]
		public string Item4Imagen { get; set; }
        public int Item4ImageResource { get; set; }

        [JsonProperty(PropertyName = "datos_Cantidad")]
		public string Item4Cantidad { get; set; }

        [JsonProperty(PropertyName = "datos_TipoUnidad")]
		public string Item4TipoUnidad { get; set; }
        [JsonProperty(PropertyName = "refillProfileID")]
        public string RefillProfileID { get; set; }
        [JsonProperty(PropertyName = "offerID")]
        public string OfferID { get; set; }
    }
}
