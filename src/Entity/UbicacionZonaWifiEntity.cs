/*
 * WiFi zone coordinates as doubles plus an address; Latitud is indexed but not unique, so rows may
 * repeat it.
 */
using Android.Database.Sqlite;
using SQLite;

namespace PrivoTec.Entity
{
    public class UbicacionZonaWifiEntity
    {
        [Indexed(Name = "Latitud", Unique = false)]
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public string Direccion { get; set; }
    }
}
