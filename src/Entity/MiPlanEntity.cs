using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[23-11-2016]: Entidad llena Mi cuenta Mi plan</summary>
    public class MiPlanEntity
    {
        /// <summary>[23-11-2016]: N° documento del cliente</summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>[23-11-2016]: Nombre pagador</summary>
        [JsonProperty(PropertyName = "nombre")]
        public string Nombre { get; set; }

        /// <summary>[23-11-2016]: Correo del cliente</summary>
        [JsonProperty(PropertyName = "mail")]
        public string Mail { get; set; }

        /// <summary>[23-11-2016]: Dirección del cliente</summary>
        [JsonProperty(PropertyName = "direccion")]
        public string Direccion { get; set; }

        /// <summary>[23-11-2016]: Teléfono del cliente</summary>
        [JsonProperty(PropertyName = "telefono")]
        public string Telefono { get; set; }

        /// <summary>[23-11-2016]: Id del departamento</summary>
        [JsonProperty(PropertyName = "departamentoId")]
        public string DepartamentoId { get; set; }

        /// <summary>[23-11-2016]: Id de la ciudad</summary>
        [JsonProperty(PropertyName = "ciudadId")]
        public string CiudadId { get; set; }

        /// <summary>[23-11-2016]: Id del metodo de entrega</summary>
        [JsonProperty(PropertyName = "metodoEntregaId")]
        public string MetodoEntregaId { get; set; }

        /// <summary>[23-11-2016]: Id del tipo de factura</summary>
        [JsonProperty(PropertyName = "tipoFacturaId")]
        public string TipoFacturaId { get; set; }

        /// <summary>[23-11-2016]: Fecha de corte</summary>
        [JsonProperty(PropertyName = "fechaCorte")]
        public string FechaCorte { get; set; }

		/// <summary>[23-11-2016]: Servicios de la cuenta</summary>
		[JsonProperty(PropertyName = "services")]
        public List<ServiciosEntity> Services { get; set; }

		/// <summary>[23-11-2016]: Lista de lineas de la cuenta</summary>
		[JsonProperty(PropertyName = "lineas")]
        public List<MisLineasEntity> Lineas { get; set; }

        /// <summary>[24-08-2017]: Informacion refleccion por la seccion</summary>
        [JsonProperty(PropertyName = "detalleplan")]
        public MiPlanDetalleEntity Detalleplan { get; set; }
    }
}
