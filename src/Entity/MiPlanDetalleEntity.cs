using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[26-08-2017]: Entidad lleca Detalle de plan</summary>
    public class MiPlanDetalleEntity
    {
        /// <summary>[26-08-2017]: Item Seccion 1x4</summary>
        [JsonProperty(PropertyName = "listDsg1x4")]
        public List<GeneralItemSectionDesingEntity> ListDsg1x4 { get; set; }

        /// <summary>[26-08-2017]: Item Seccion 1x6</summary>
        [JsonProperty(PropertyName = "listDsg1x6")]
        public List<GeneralItemSectionDesingEntity> ListDsg1x6 { get; set; }
        
        /// <summary>[26-08-2017]: Item Seccion Cruz 1x4</summary>
        [JsonProperty(PropertyName = "listDsgCruz1x4")]
        public List<GeneralItemSectionDesingEntity> ListDsgCruz1x4 { get; set; }

        /// <summary>[26-08-2017]: Línea seleccionada</summary>
        [JsonProperty(PropertyName = "linea")]
        public string Linea { get; set; }

        /// <summary>[26-08-2017]: Nombre del plan</summary>
        [JsonProperty(PropertyName = "plan")]
        public string Plan { get; set; }

        /// <summary>[26-08-2017]: Valor del plan</summary>
        [JsonProperty(PropertyName = "valor")]
        public string Valor { get; set; }
    }
}
