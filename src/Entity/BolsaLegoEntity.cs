/*
 * Binds one package response: balance, package name, price and validity as strings, the integer
 * idTipoPlan, and two lists read from separate keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using PrivoTec.Entity;

namespace PrivoTec.Entity 
{
    public class BolsaLegoEntity
    {
        [JsonProperty(PropertyName = "val_recarga")]
        public string SaldoDisponible { get; set; }

        [JsonProperty(PropertyName = "idTipoPlan")]
        public int idTipoPlan { get; set; }

        [JsonProperty(PropertyName = "nombredeBolsa")]
        public string nombredeBolsa { get; set; }

        [JsonProperty(PropertyName = "valor")]
        public string ValorBolsa { get; set; }

        /// <summary>
        /// recursosBolsa and listadoBolsas fill different lists of different item types, and a key
        /// absent from the JSON leaves its list null.
        /// </summary>
        [JsonProperty(PropertyName = "recursosBolsa")]
        public List<ItemBolsaLegoEntity> ListaBolsas { get; set; }

        [JsonProperty(PropertyName = "listadoBolsas")]
        public List<MiPrepagoBolsasEntity> ListadoBolsas { get; set; }

        [JsonProperty(PropertyName = "vigencia")]
        public string vigenciaGeneral { get; set; }
    }
}
