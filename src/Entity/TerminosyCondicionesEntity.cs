/*
 * Terms and conditions text read from JSON: an id, a title, four paragraphs and two links.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class TerminosyCondicionesEntity
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "titulo")]
        public string Titulo { get; set; }

        /// <summary>
        /// Paragraph numbers follow key order: contenido1_1 and contenido1_2 become Parrafo1 and
        /// Parrafo2, and contenido2_1 and contenido2_2 become Parrafo3 and Parrafo4.
        /// </summary>
        [JsonProperty(PropertyName = "contenido1_1")]
        public string Parrafo1 { get; set; }

        [JsonProperty(PropertyName = "contenido1_2")]
        public string Parrafo2 { get; set; }

        [JsonProperty(PropertyName = "contenido2_1")]
        public string Parrafo3 { get; set; }

        [JsonProperty(PropertyName = "contenido2_2")]
        public string Parrafo4 { get; set; }

        [JsonProperty(PropertyName = "enlace1")]
        public string Url1 { get; set; }

        [JsonProperty(PropertyName = "enlace2")]
        public string Url2 { get; set; }
    }
}
