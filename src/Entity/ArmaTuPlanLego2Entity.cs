/*
 * Maps a response where val_recarga fills Saldo, mensaje fills TitleVista and traficos fills a
 * list of TraficosLego2Entity items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using PrivoTec.Entity;

namespace PrivoTec.Entity
{
    public class ArmaTuPlanLego2Entity
    {
        [JsonProperty(PropertyName = "val_recarga")]
        public string Saldo { get; set; }

        [JsonProperty(PropertyName = "traficos")]
        public List<TraficosLego2Entity> Traficos { get; set; }
        [JsonProperty(PropertyName = "mensaje")]
        public string TitleVista { get; set; }

    }
}
