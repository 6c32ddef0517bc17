using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[14-08-2018]: Entidad Detalle bolsas prepago</summary>
    public class MiPrepagoBolsasRecursoEntity
    {
        /// <summary>[14-08-2018]: Id bolsa</summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "idBolsa")]
        public string IdBolsa { get; set; }

        /// <summary>[14-08-2018]: Nombre del recurso TIGO MUSICA</summary>
        [JsonProperty(PropertyName = "Recurso")]
        public string Recurso { get; set; }

        /// <summary>[14-08-2018]: url de icono del recurso</summary>
        [JsonProperty(PropertyName = "Img_Recurso")]
        public string Img_Recurso { get; set; }

        /// <summary>[14-08-2018]: Cantidad del recurso: 1, 1 GB </summary>
        [JsonProperty(PropertyName = "Cantidad")]
        public string Cantidad { get; set; }

        /// <summary>[14-08-2018]: Medida del recurso: Ilimitado, Minutos </summary>
        [JsonProperty(PropertyName = "Medida")]
        public string Medida { get; set; }
    }
}
