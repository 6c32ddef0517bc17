/*
 * Binds a response holding val_recarga, read into SaldoDisponible as a string, and a listadoBolsas
 * array of MiPrepagoBolsasEntity items.
 */
using static PrivoTec.Entity.Enumeradores;

using System.Collections.Generic;
using Newtonsoft.Json;

using PrivoTec.Entity;

namespace PrivoTec.Entity
{
    public class BolsaEntity
    {
        [JsonProperty(PropertyName = "val_recarga")]
        public string SaldoDisponible { get; set; }

        [JsonProperty(PropertyName = "listadoBolsas")]
        public List<MiPrepagoBolsasEntity> ListadoBolsas { get; set; }
    }
}
