using Newtonsoft.Json;

namespace PrivoTec.Entity
{
	/// <summary>[23-11-2016]: Entidad llena factura</summary>
	public class MiFacturaEntity
	{
		/// <summary>[23-11-2016]: Numero de la cuenta de facturación</summary>
		[JsonProperty(PropertyName = "cuentaFacturacion")]
		public string CuentaFacturacion { get; set; }

		/// <summary>[16-05-2016]: Numero de la factura</summary>
		[JsonProperty(PropertyName = "numeroFactura")]
		public string NumeroFactura { get; set; }

		/// <summary>[16-05-2016]: Mes de la factura</summary>
		[JsonProperty(PropertyName = "mesFactura")]
		public string MesFactura { get; set; }

		/// <summary>[16-05-2016]: Saldo a pagar</summary>
		[JsonProperty(PropertyName = "valorPagar")]
		public string ValorPagar { get; set; }

		/// <summary>[16-05-2016]: Fecha de vencimiento de la factura</summary>
		[JsonProperty(PropertyName = "fechaLimitePago")]
		public string FechaLimitePago { get; set; }

		/// <summary>[16-05-2016]: Referencia de pago</summary>
		[JsonProperty(PropertyName = "referenciaPago")]
		public string ReferenciaPago { get; set; }

		/// <summary>[16-05-2016]: Estado de la factura</summary>
		[JsonProperty(PropertyName = "estado")]
		public string Estado { get; set; }
	}
}
