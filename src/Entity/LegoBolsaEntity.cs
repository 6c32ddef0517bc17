using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[18-12-2017]: Entidad Lego bolsas</summary>
    public class LegoBolsaEntity
    {
        /// <summary>[10-01-2017]: Saldo de Recarga</summary>
        [JsonProperty(PropertyName = "val_recarga")]
        public string val_recarga { get; set; }

        /// <summary>[10-01-2017]: Bolsas preconfiguradas</summary>
        [JsonProperty(PropertyName = "bolsasPreconfiguradas")]
        public List<BolsaLegoEntity> ListadoBolsas { get; set; }

        /// <summary>[10-01-2017]: Mensaje</summary>
        [JsonProperty(PropertyName = "mensaje")]
        public string mensaje { get; set; }
    }
}
