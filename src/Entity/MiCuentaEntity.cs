/*
 * Holds one account record read from or sent as JSON, with each property bound to a camelCase key
 * through JsonProperty. Every field, identifiers and the cutoff date included, is a string, so any
 * numeric or date handling happens outside this class. Id carries a SQLite index that does not
 * require unique values, so a table of this type can repeat an Id.
 */
using Android.Database.Sqlite;
using SQLite;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class MiCuentaEntity
    {
        [JsonProperty(PropertyName = "id"), Indexed(Name = "Id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "nombre")]
        public string Nombre { get; set; }
        [JsonProperty(PropertyName = "apellido")]
        public string Apellido { get; set; }
        [JsonProperty(PropertyName = "mail")]
        public string Mail { get; set; }
        [JsonProperty(PropertyName = "direccion")]
        public string Direccion { get; set; }
        [JsonProperty(PropertyName = "telefono")]
        public string Telefono { get; set; }
        [JsonProperty(PropertyName = "departamentoId")]
        public string DepartamentoId { get; set; }
        [JsonProperty(PropertyName = "ciudadId")]
        public string CiudadId { get; set; }
        [JsonProperty(PropertyName = "metodoEntregaId")]
        public string MetodoEntregaId { get; set; }
        [JsonProperty(PropertyName = "tipoFacturaId")]
        public string TipoFacturaId { get; set; }
        /// <summary>
        /// FechaCorte is kept exactly as received; nothing here parses it into a date.
        /// </summary>
        [JsonProperty(PropertyName = "fechaCorte")]
        public string FechaCorte { get; set; }
    }
}
