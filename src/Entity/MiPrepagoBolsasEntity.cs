using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    /// <summary>[21-08-2017]: Entidad opciones de bolsas prepago</summary>
    public class MiPrepagoBolsasEntity
    {
        /// <summary>[21-08-2017]: Id bolsa</summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>[21-08-2017]: Precio de la bolsa a activar</summary>
        [JsonProperty(PropertyName = "precioBolsa")]
        public string ValorBolsa { get; set; }

        /// <summary>[21-08-2017]: Id de la bolsa</summary>
        [JsonProperty(PropertyName = "idBolsa")]
        public string IdBolsa { get; set; }

        /// <summary>[21-08-2017]: Texto de lo que incluye la bolsa</summary>
        [JsonProperty(PropertyName = "incluye")]
        public string Incluye { get; set; }

        /// <summary>[21-08-2017]: Valor Numero de vigencia</summary>
        [JsonProperty(PropertyName = "vigencia")]
        public string ValorDias { get; set; }
        
        /// <summary>[21-08-2017]: Tipo de bolsa</summary>
        [JsonProperty(PropertyName = "idTipoBolsa")]
        [Indexed(Name = "IdTipoBolsa", Unique = false)]
        public string IdTipoBolsa { get; set; }

        /// <summary>[25-08-2017]: Nombre del tipo de bolsa</summary>
        [JsonProperty(PropertyName = "nombreTipoBolsa")]
        public string NombreTipoBolsa { get; set; }

        /// <summary>[21-08-2017]: Tipo de linea por bolsa</summary>
        [JsonProperty(PropertyName = "tipoLinea")]
        [Indexed(Name = "IdTipoLinea", Unique = false)]
        public string IdTipoLinea { get; set; }

        /// <summary>
        /// This entity is both read from JSON and stored in SQLite. IdTipoBolsa and IdTipoLinea
        /// carry non-unique indexes because many bolsas share a type of bolsa or type of line. The
        /// recursos list is marked Ignore, so it is never written to the table, and rows read back
        /// from SQLite have it null until it is filled again from the server. Prices and vigencia
        /// stay strings, so parse them before comparing or adding. Id and IdBolsa come from
        /// different JSON keys, id and idBolsa, and are not interchangeable.
        /// </summary>
        [JsonProperty(PropertyName = "nombreTipoLinea")]
        public string NombreTipoLinea { get; set; }

		/// <summary>[21-08-2017]: Id product Amdocs</summary>
		[JsonProperty(PropertyName = "prodItemId")]
		public string ProdItemId { get; set; }

		/// <summary>[25-08-2017]: Id port Amdocs</summary>
		[JsonProperty(PropertyName = "portId")]
		public string PortId { get; set; }

		/// <summary>[25-08-2017]: Id de bolsa del servicio agranda tu combo</summary>
		[JsonProperty(PropertyName = "idBolsaAgrandaTuCombo")]
		public string IdBolsaAgrandaCombo { get; set; }

        /// <summary>[25-08-2017]: Mensaje del bolsa del servicio agranda tu combo</summary>
        [JsonProperty(PropertyName = "mensajeAgrandaTuCombo")]
        public string MensajeAgrandaCombo { get; set; }

        /// <summary>[25-08-2017]: Precio de la bolsa del servicio agranda tu combo</summary>
        [JsonProperty(PropertyName = "precioBolsaAgrandaTuCombo")]
        public string PrecioBolsaAgrandaTuCombo { get; set; }

        /// <summary>[25-08-2017]: Id product del plan agranda tu combo del servicio agranda tu combo</summary>
        [JsonProperty(PropertyName = "prodItemIdAgrandaTuCombo")]
        public string ProdItemIdAgrandaCombo { get; set; }

		/// <summary>[25-08-2017]: Id del port agranda tu combo del servicio agranda tu combo</summary>
		[JsonProperty(PropertyName = "portIdAgrandaTuCombo")]
		public string PortIdAgrandacombo { get; set; }

		/// <summary>[07-08-2018]: Id del perfil de recarga</summary>
		[JsonProperty(PropertyName = "refillProfileID")]
		public string RefillProfileId { get; set; }

		/// <summary>[08-08-2018]: Recursos de la bolsa</summary>
		[JsonProperty(PropertyName = "recursos")]
		[Ignore]
		public List<MiPrepagoBolsasRecursoEntity> recursos { get; set; }
    }
}
