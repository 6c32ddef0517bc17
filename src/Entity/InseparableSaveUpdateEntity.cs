/*
 * Carries the data sent to save or update an inseparable line. Properties with a JsonProperty
 * attribute serialize under the given key, so IdTipoLinea becomes "TipoLinea" and IdTipoAccion
 * becomes "TipoAccion". BolsaHabilitada, MsgActivarBolsa and SaldoActual have no attribute, so
 * they use their own names.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[24-11-2017]: Entidad para guardar o actualizar lineas inseparables</summary>
    public class InseparableSaveUpdateEntity
    {
		/// <summary>[24-11-2017]: Establece o obtiene el tipo de linea.</summary>
		[JsonProperty(PropertyName = "TipoLinea")]
        public string IdTipoLinea { get; set; }

		[JsonProperty(PropertyName = "NumeroSuscriptor")]
		public string NumeroSuscriptor { get; set; }

		[JsonProperty(PropertyName = "NumeroNuevo")]
		public string NumeroNuevo { get; set; }

		[JsonProperty(PropertyName = "NumeroAnterior")]
		public string NumeroAnterior { get; set; }

		[JsonProperty(PropertyName = "TipoAccion")]
		public string IdTipoAccion { get; set; }

		public bool BolsaHabilitada { get; set; }
		public string MsgActivarBolsa { get; set; }
		public double SaldoActual { get; set; }
		/// <summary>
		/// CostoCambio is a double here, while InseparablesEntity carries it as a string.
		/// </summary>
		[JsonProperty(PropertyName = "CostoCambio")]
		public double CostoCambio { get; set; }
    }
}
