/*
 * One WiFi zone site read from JSON, placed in a department, a city, a zone and a site, each given
 * as an id and a name, plus an address and coordinates. Id and the four ids are indexed with
 * Unique = false, so repeated values are allowed, and the type declares no primary key.
 */
using Android.Database.Sqlite;
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class ZonaWifiEntity
    {
        [JsonProperty(PropertyName = "id")]
        [Indexed(Name = "Id", Unique = false)]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "idDepto")]
        [Indexed(Name = "IdDepto", Unique = false)]
        public string IdDepto { get; set; }

        [JsonProperty(PropertyName = "nombreDepto")]
        public string NombreDepto { get; set; }

        [JsonProperty(PropertyName = "idCiudad")]
        [Indexed(Name = "IdCiudad", Unique = false)]
        public string IdCiudad { get; set; }

        [JsonProperty(PropertyName = "nombreCiudad")]
        public string NombreCiudad { get; set; }

        [JsonProperty(PropertyName = "idZona")]
        [Indexed(Name = "IdZona", Unique = false)]
        public string IdZona { get; set; }

        [JsonProperty(PropertyName = "nombreZona")]
        public string NombreZona { get; set; }

        [JsonProperty(PropertyName = "idSitio")]
        [Indexed(Name = "IdSitio", Unique = false)]
        public string IdSitio { get; set; }

        [JsonProperty(PropertyName = "nombreSitio")]
        public string NombreSitio { get; set; }

        [JsonProperty(PropertyName = "direccion")]
        public string Direccion { get; set; }

        /// <summary>
        /// Latitud and Longitud stay strings here, unlike the double coordinates in
        /// UbicacionZonaWifiEntity, so any numeric use needs parsing first.
        /// </summary>
        [JsonProperty(PropertyName = "latitud")]
        public string Latitud { get; set; }

        [JsonProperty(PropertyName = "longitud")]
        public string Longitud { get; set; }
    }
}
