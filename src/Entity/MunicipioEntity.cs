/*
 * One municipality row whose Id is the SQLite primary key, so a table of this type holds at most
 * one row per Id; all three values are strings.
 */
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class MunicipioEntity
    {
        [PrimaryKey]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set;}


        [JsonProperty(PropertyName = "nombremunicipio")]
        public string Municipio { get; set; }

        [JsonProperty(PropertyName = "Departamento")]
        public string Departamento { get; set; }
    }
}
