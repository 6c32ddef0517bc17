/*
 * Binds the roaming package response: lists of packages, plan details and rates, the balance, and
 * ResultadoAccion, which DialogSeleccionarFechaRoaming compares to the literal Roaming2 to tell a
 * successful purchase.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class BolsaRoamingEntity
    {
        [JsonProperty(PropertyName = "bolsas")]
        public List<MiBolsaRoamingEntity> bolsas { get; set; }

        [JsonProperty(PropertyName = "detalles")]
        public List<MiDetallePlanRoaming> detalles { get; set; }

        [JsonProperty(PropertyName = "tarifas")]
        public List<MiTarifa> tarifas { get; set; }

        [JsonProperty(PropertyName = "val_recarga")]
        public string SaldoDisponible { get; set; }

        [JsonProperty(PropertyName = "resultadoAccion")]
        public string ResultadoAccion { get; set; }
    }
}
