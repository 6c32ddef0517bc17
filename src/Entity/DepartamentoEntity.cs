/*
 * SQLite row and JSON item pairing an id with a department name; the primary key and the unique
 * index keep both values free of duplicates.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace PrivoTec.Entity
{
    public class DepartamentoEntity
    {
        [PrimaryKey]
        [JsonProperty(PropertyName = "id")]
        public String Id { get; set; }

        [Unique]
        [JsonProperty(PropertyName = "departamento")]
        public String Departamento { get; set; }
    }
}
