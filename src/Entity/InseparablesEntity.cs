using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[23-11-2017]: Entidad para los servicio de manejo inseparables</summary>
    public class InseparablesEntity
    {
        /// <summary>[23-11-2017]: Establece o obtiene N° de lineas inseparables</summary>
        [JsonProperty(PropertyName = "numeroInseparables")]
        public string nLineasInseparables { get; set; }
        
        /// <summary>[23-11-2017]: Establece o obtiene N° de linea en session</summary>
        [JsonProperty(PropertyName = "linea")]
        public string LineaSeleccionada { get; set; }
        
        /// <summary>[23-11-2017]: Establece o obtiene el plan de la linea</summary>
        [JsonProperty(PropertyName = "plan")]
        public string Plan { get; set; }

        /// <summary>[23-11-2017]: Establece o obtiene el saldo de recarga</summary>
        [JsonProperty(PropertyName = "val_Recarga")]
        public string Saldo { get; set; }

		/// <summary>[23-11-2017]: Establece o obtiene las lineas inseparables</summary>
		[JsonProperty(PropertyName = "listInseparables")]
        public List<LineaInseparableEntity> LineasInseparables { get; set; }

		/// <summary>
		/// Bolsas offered with the inseparable line. This is null when the JSON omits
		/// listadoBolsas, so check it before iterating.
		/// </summary>
		[JsonProperty(PropertyName = "listadoBolsas")]
		public List<MiPrepagoBolsasEntity> ListBolsas { get; set; }
		/// <summary>
		/// Read from isHabilitado. It stays false when the key is missing, which reads the same as
		/// disabled.
		/// </summary>
		[JsonProperty(PropertyName = "isHabilitado")]
		public bool BolsaHabilitada { get; set; }
		/// <summary>
		/// Kept as the server's text. Parse it before doing arithmetic or copying it into the
		/// double CostoCambio of InseparableSaveUpdateEntity.
		/// </summary>
		[JsonProperty(PropertyName = "costoCambio")]
		public string CostoCambio { get; set; }
    }
}
