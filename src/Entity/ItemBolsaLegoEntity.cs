/*
 * Describes one resource item of a LEGO bolsa read from JSON. Keys and property names differ:
 * ValorTrafico reads "nombre" and PrecioTrafico reads "valor".
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[18-12-2017]: Entidad Recursos bolsa LEGO</summary>
    public class ItemBolsaLegoEntity
    {
        [JsonProperty(PropertyName = "icono")]
        public string Icono { get; set; }
        /// <summary>
        /// Imagen, DrawableImage and ItemCheck have no JsonProperty attribute, so Newtonsoft binds
        /// them only to keys matching their own names, and they keep defaults otherwise.
        /// </summary>
        public string Imagen { get; set; }
        public int DrawableImage { get; set; }

        [JsonProperty(PropertyName = "nombreTipoTrafico")]
        public string NombreTrafico { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string ValorTrafico { get; set; }

        [JsonProperty(PropertyName = "valor")]
        public string PrecioTrafico { get; set; }

        [JsonProperty(PropertyName = "vigencia")]
        public string VigenciaTrafico { get; set; }

        [JsonProperty(PropertyName = "offerId")]
        public string OfferId { get; set; }

        [JsonProperty(PropertyName = "tipoUnidad")]
        public string TipoUnidad { get; set; }

        public bool ItemCheck { get; set; }
    }
}
