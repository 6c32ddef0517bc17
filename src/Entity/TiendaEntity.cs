/*
 * Describes one store read from JSON, with department and city given both as codes and as names,
 * plus address, string coordinates, hours per day group and a site type. Serializable also allows
 * standard .NET serialization of instances. Id, CodDpto and CodCiudad are indexed with Unique =
 * false, so a SQLite table of this type can repeat those values and has no primary key.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    [Serializable]
    public class TiendaEntity
    {
        [JsonProperty(PropertyName = "idSede")]
        [Indexed(Name = "Id", Unique = false)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "idDepto")]
        [Indexed(Name = "CodDpto", Unique = false)]
        public string CodDpto { get; set; }

        [JsonProperty(PropertyName = "nombreDepto")]
        public string Departamento { get; set; }

        [JsonProperty(PropertyName = "idCiudad")]
        [Indexed(Name = "CodCiudad", Unique = false)]
        public string CodCiudad { get; set; }

        [JsonProperty(PropertyName = "nombreCiudad")]
        public string Ciudad { get; set; }

        [JsonProperty(PropertyName = "nombreSede")]
        public string NombreTienda { get; set; }

        [JsonProperty(PropertyName = "direccion")]
        public string Direccion { get; set; }

        /// <summary>
        /// Telefono has no JsonProperty, so Newtonsoft writes it as "Telefono"; because reading
        /// matches names case-insensitively, a "telefono" key still fills it.
        /// </summary>
        public string Telefono { get; set; }

        [JsonProperty(PropertyName = "latitud")]
        public string Lat { get; set; }

        [JsonProperty(PropertyName = "longitud")]
        public string Lng { get; set; }

        [JsonProperty(PropertyName = "lunesViernes")]
        public string HorarioLunesViernes { get; set; }

        [JsonProperty(PropertyName = "sabado")]
        public string HorarioSabados { get; set; }

        [JsonProperty(PropertyName = "domingo")]
        public string HorarioDomingos { get; set; }

        [JsonProperty(PropertyName = "tipoSede")]
        public string TipoSede { get; set; }

        [JsonProperty(PropertyName = "accesoZonaSELNORIAWifi")]
        public string AccesoZonaWiffi { get; set; }
    }
}
