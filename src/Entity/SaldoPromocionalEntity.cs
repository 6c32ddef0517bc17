/*
 * One promotional balance item: JSON "tipo" fills Imagen, "cantidad" fills Valor and "um" fills
 * UnidadMedida, while ResourceImage has no key mapping.
 */
using Android.Database.Sqlite;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class SaldoPromocionalEntity
    {
        [JsonProperty(PropertyName = "tipo")]
        public string Imagen { get; set; }

        [JsonProperty(PropertyName = "cantidad")]
        public string Valor { get; set; }

        [JsonProperty(PropertyName = "um")]
        public string UnidadMedida { get; set; }

        public int ResourceImage { get; set; }
    }
}
