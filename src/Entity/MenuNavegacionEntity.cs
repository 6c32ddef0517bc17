using System;
using Newtonsoft.Json;
using SQLite;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Entity
{
    /// <summary>
    /// Menu option read from JSON and stored in SQLite, keyed by Id.
    /// </summary>
    public class MenuNavegacionEntity
    {
        /// <summary>[18-07-2016]: Id de la opcion</summary>
        [JsonProperty(PropertyName = "id")]
        [PrimaryKey]
        public int Id { get; set; }
		[Newtonsoft.Json.JsonProperty(PropertyName = "nitem")]
		public string Nitem { get; set; }

		/// <summary>[18-07-2016]: Orden de la opcion</summary>
		[JsonProperty(PropertyName = "orden")]
        public string Orden { get; set; }

        /// <summary>[20-07-2016]: Imagen de la opcion</summary>
        [JsonProperty(PropertyName = "imagen")]
        public string Imagen { get; set; }

		/// <summary>[22-04-2016]: Tipo de cuenta del cliente</summary>
		[Newtonsoft.Json.JsonProperty(PropertyName = "idTipoCuenta")]
		public string IdTipoLinea { get; set; }
        /// <summary>
        /// Drawable id set on the client and absent from the JSON. SQLite-net still stores it as a
        /// column.
        /// </summary>
        public int DrawableImage { get; set; }

        /// <summary>[25-08-2017]: Determina si la opcion de la entidad tiene marca</summary>
        public bool OpcionSeleccionada { get; set; }
        /// <summary>
        /// The Azure Mobile Services Version attribute marks the row version used for optimistic
        /// concurrency.
        /// </summary>
        [Microsoft.WindowsAzure.MobileServices.Version]
        public string Version { get; set; }
    }
}
