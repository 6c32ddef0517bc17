using System;
using Newtonsoft.Json;
using SQLite;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Entity
{
    /// <summary>[22-06-2016]: Entidad llena CBO tipo de entrega</summary>
    public class MetodoEntregaEntity
    {
        /// <summary>[22-06-2016]: Id del metodo de entrega</summary>
        [JsonProperty(PropertyName = "id")]
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>[22-06-2016]: Descripcion del metodo de entrega</summary>
        [JsonProperty(PropertyName = "metodo_Entrega")]
        public string MetodoEntrega { get; set; }

        /// <summary>
        /// Azure Mobile Services version column. Here the primary key Id is a string, unlike the
        /// int key of MenuNavegacionEntity.
        /// </summary>
        [Microsoft.WindowsAzure.MobileServices.Version]
        public string Version { get; set; }
    }
}
