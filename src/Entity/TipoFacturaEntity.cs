/*
 * Invoice type record whose Id is both JSON "id" and the SQLite primary key, with Version marked
 * for the mobile services client.
 */
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class TipoFacturaEntity
    {
        #region Fields
        [JsonProperty(PropertyName = "id")]
        [PrimaryKey]
        public string Id { get; set; }


        [JsonProperty(PropertyName = "tipo_Factura")]
        public string TipoFactura { get; set; }

        [Version]
        public string Version { get; set; }
        #endregion
    }
}
