/*
 * Describes one phone line, mixing fields bound to JSON keys with fields kept only locally. Id,
 * Numero and Usuario are indexed with Unique = false, so a SQLite table of this type may hold
 * several rows sharing any of those values. The type declares no primary key.
 */
using Android.Database.Sqlite;
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class MisLineasEntity
    {
        [JsonProperty(PropertyName = "id"), Indexed(Name = "Id", Unique = false)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "numero"), Indexed(Name = "Numero", Unique = false)]
        public string Numero { get; set; }

        [JsonProperty(PropertyName = "tipoLinea")]
        public string TipoLinea { get; set; }

        [JsonProperty(PropertyName = "isPrefer")]
        public bool Favorita { get; set; }

        /// <summary>
        /// Seleccionada, DrawableImage, Usuario and fechaCorte carry no JsonProperty, so Newtonsoft
        /// writes them under their own names rather than one of the mapped keys.
        /// </summary>
        public bool Seleccionada { get; set; }

        public int DrawableImage { get; set; }

        [JsonProperty(PropertyName = "idCuenta")]
        public string IdCuenta { get; set; }

        [JsonProperty(PropertyName = "idTipoLinea")]
        public string IdTipoLinea { get; set; }

        [JsonProperty(PropertyName = "idPlan")]
        public string IdPlan { get; set; }

        [JsonProperty(PropertyName = "descripcionPlan")]
        public string DescripcionPlan { get; set; }

        [Indexed(Name = "Usuario", Unique = false)]
        public string Usuario { get; set; }

        public string  fechaCorte { get; set; }
    }
}
