using System;
using System.Collections.Generic;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[22-06-2016]: Entidad que se llena con los metodos de entrega y modalidades de factura</summary>
    public class MetodoEntregaTipoFacturaEntity
    {
        /// <summary>[06-06-2016]: Lista entidades entrega Tipo factura</summary>
        [JsonProperty(PropertyName = "tipoFactura")]
        public List<TipoFacturaEntity> tipoFactura { get; set; }
        /// <summary>[06-06-2016]: Lista entidades Metodo de entrega</summary>
        [JsonProperty(PropertyName = "metodoEntrega")]
        public List<MetodoEntregaEntity> metodoEntrega { get; set; }

        /// <summary>
        /// Version sits on a wrapper that only holds two lists. Either list is null when its key is
        /// missing.
        /// </summary>
        [Microsoft.WindowsAzure.MobileServices.Version]
        public string Version { get; set; }
    }
}
