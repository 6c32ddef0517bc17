using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>Entidad llena Mi cuenta Mi Prepago Mi consumo</summary>
    public class MiPrepagoMiConsumoEntity
    {
        /// <summary>[23-11-2016]: Saldo de Recarga</summary>
		[JsonProperty(PropertyName = "saldoRecarga")]
		public string SaldoRecarga { get; set; }

		/// <summary>[23-11-2016]: Saldo de Llamadas</summary>
		[JsonProperty(PropertyName = "saldoLlamadas")]
		public string SaldoLLamadas { get; set; }

		/// <summary>[23-11-2016]: Saldo de Datos</summary>
		[JsonProperty(PropertyName = "saldoDatos")]
		public string SaldoDatos { get; set; }


		/// <summary>[23-11-2016]: Saldos promocionales</summary>
		[JsonProperty(PropertyName = "saldoPromocional")]
		public List<SaldoPromocionalEntity> SaldosPromocionales { get; set; }
	}
}
