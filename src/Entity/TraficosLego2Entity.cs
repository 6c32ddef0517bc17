/*
 * One traffic type under "tipo" with its resource list from "recursos"; the list stays null when
 * that key is absent.
 */
using Android.Database.Sqlite;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PrivoTec.Entity
{
    public class TraficosLego2Entity
    {
        [JsonProperty(PropertyName = "tipo")]
        public string tipo { get; set; }
        [JsonProperty(PropertyName = "recursos")]
        public List<ItemBolsaLegoEntity> Recursos { get; set; }
    }
}
