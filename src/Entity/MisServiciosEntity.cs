/*
 * One service entry read from JSON: the key "nombre" fills NombreServicio and "imagen" fills
 * UrlImagen, while Id has no mapping and keeps its own name.
 */
using Android.Database.Sqlite;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class MisServiciosEntity
    {
        public int Id { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string NombreServicio { get; set; }

        [JsonProperty(PropertyName = "imagen")]
        public string UrlImagen { get; set; }

        [JsonProperty(PropertyName = "link")]
        public string Link { get; set; }
    }
}
