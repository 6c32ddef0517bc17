/*
 * Response shape for a recharge plan: a recharge value, the list of bundles under
 * "ListadoBolsasPrePlan", and a message id with popup text. The list stays null when its key is
 * absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class PrePlanEntity
    {
        [JsonProperty(PropertyName = "Val_Recarga")]
        public string ValRecarga { get; set; }

        [JsonProperty(PropertyName = "ListadoBolsasPrePlan")]
        public List<ListPrePlanEntity> ListadoBolsasPrePlan { get; set; }

        [JsonProperty(PropertyName = "Id_Mensaje")]
        public string IdMensaje { get; set; }

        [JsonProperty(PropertyName = "MensajePopup")]
        public string MensajePopup { get; set; }
    }
}
