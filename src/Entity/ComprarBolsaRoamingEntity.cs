/*
 * Builds the body of a roaming package purchase: values go in only through the constructor, and
 * the private properties are read back only by Newtonsoft, which serializes non-public members
 * that carry JsonProperty.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class ComprarBolsaRoamingEntity
    {
        /// <summary>
        /// Private getters and setters mean no other class can read or change these values after
        /// construction.
        /// </summary>
        [JsonProperty(PropertyName = "ProdItemId")]
        private string ProdItemId { get; set; }

        [JsonProperty(PropertyName = "ProductId")]
        private string ProductId { get; set; }

        [JsonProperty(PropertyName = "PortId")]
        private string PortId { get; set; }

        [JsonProperty(PropertyName = "FechaInicio")]
        private string FechaInicio { get; set; }

        [JsonProperty(PropertyName = "FechaFin")]
        private string FechaFin { get; set; }

        [JsonProperty(PropertyName = "Linea")]
        private string Linea { get; set; }

        [JsonProperty(PropertyName = "NumeroIdentificacion")]
        private string NumeroIdentificacion { get; set; }

        [JsonProperty(PropertyName = "Valor")]
        private string Valor { get; set; }

        /// <summary>
        /// Assigns each argument to the property of the same name, with valor going to Valor; no
        /// argument is checked, so a null argument stays null in the object.
        /// </summary>
        public ComprarBolsaRoamingEntity(string ProdItemId, string ProductId, string PortId, string FechaInicio,
            string FechaFin, string Linea, string NumeroIdentificacion, string valor)
        {
            this.ProdItemId              = ProdItemId;
            this.ProductId               = ProductId;
            this.PortId                  = PortId;
            this.FechaInicio             = FechaInicio;
            this.FechaFin                = FechaFin;
            this.Linea                   = Linea;
            this.NumeroIdentificacion    = NumeroIdentificacion;
            this.Valor                   = valor;

        }
    }
}
