using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>Entidad general para layout de mi consumo</summary>
    public class MiConsumoSectionsEntity
    {
        /// <summary>[02-08-2017]: Saldo de Recarga</summary>
        [JsonProperty(PropertyName = "val_recarga")]
        public string SaldoRecarga { get; set; }

        /// <summary>[02-08-2017]: Saldo de minutos y datos promocionales</summary>
        [JsonProperty(PropertyName = "val_Promocional")]
        public string SaldoPromocional { get; set; }

        /// <summary>[02-08-2017]: Mostrar vigencia</summary>
        [JsonProperty(PropertyName = "mostrarVencimiento")]
        public bool MostrarVigencia { get; set; }

        /// <summary>[02-08-2017]: Vigencia</summary>
        [JsonProperty(PropertyName = "fechaVencimiento")]
        public string fechaVencimiento { get; set; }


        /// <summary>[24-08-2017]: Item Seccion 1x4</summary>
        [JsonProperty(PropertyName = "listDsg1x4")]
        public List<GeneralItemSectionDesingEntity> ListDsg1x4 { get; set; }

        /// <summary>[24-08-2017]: Item Seccion Cruz 1x4</summary>
        [JsonProperty(PropertyName = "listDsgCruz1x4")]
        public List<GeneralItemSectionDesingEntity> ListDsgCruz1x4 { get; set; }

        /// <summary>[24-08-2017]: Item Seccion 1x6</summary>
        [JsonProperty(PropertyName = "listDsg1x6")]
        public List<GeneralItemSectionDesingEntity> ListDsg1x6 { get; set; }
    }
}
