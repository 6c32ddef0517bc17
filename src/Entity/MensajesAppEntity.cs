using Newtonsoft.Json;

namespace PrivoTec.Entity
{
	/// <summary>[13-12-2016]: Lista mensajes de la App</summary>
	public class MensajesAppEntity
	{
        /// <summary>[01-08-2017] : Id del mensaje</summary>
        [JsonProperty(PropertyName = "id_Mensaje")]
		public string Codigo { get; set; }

		/// <summary>[23-02-2017] : Resultado de la consulta</summary>
		[JsonProperty(PropertyName = "idMensaje")]
		public string ResultMensaje { get; set; }

		/// <summary>[14-12-2016]: Mensaje de la app</summary>
		public string Mensaje { get; set; }

		/// <summary>[18-08-2016]: Correo</summary>
		[JsonProperty(PropertyName = "correo")]
		public string Correo { get; set; }
	}
}
