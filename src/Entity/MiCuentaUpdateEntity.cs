using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>[08-08-2017]: Entidad actualiza datos de la cuenta del cliente</summary>
    public class MiCuentaUpdateEntity
    {
        /// <summary>[08-08-2017]: Numero de documento del cliente</summary>
        [JsonProperty(PropertyName = "NumeroDocumento")]
        public string NumeroDocumento { get; set; }

        /// <summary>[08-08-2017]: Nombres del cliente</summary>
        [JsonProperty(PropertyName = "Nombres")]
        public string Nombres { get; set; }

        /// <summary>[08-08-2017]: Correo del cliente</summary>
        [JsonProperty(PropertyName = "Correo")]
        public string Correo { get; set; }

        /// <summary>[08-08-2017]: Celular del cliente</summary>
        [JsonProperty(PropertyName = "Celular")]
        public string Celular { get; set; }

        /// <summary>[08-08-2017]: Direccion del cliente</summary>
        [JsonProperty(PropertyName = "Direccion")]
        public string Direccion { get; set; }

        /// <summary>[08-08-2017]: Nombre del departamento</summary>
        [JsonProperty(PropertyName = "NombreDepartamento")]
        public string NombreDepartamento { get; set; }

        /// <summary>[08-08-2017]: Codigo del departamento</summary>
        [JsonProperty(PropertyName = "CodigoDepartamento")]
        public string CodigoDepartamento { get; set; }

        /// <summary>[08-08-2017]: Nombre de la ciudad</summary>
        [JsonProperty(PropertyName = "NombreCiudad")]
        public string NombreCiudad { get; set; }

        /// <summary>[08-08-2017]: Codigo de la ciudad</summary>
        [JsonProperty(PropertyName = "CodigoCiudad")]
        public string CodigoCiudad { get; set; }

        /// <summary>[08-08-2017]: Telefono fijo del cliente</summary>
        [JsonProperty(PropertyName = "TelefonoFijo")]
        public string TelefonoFijo { get; set; }
    }
}
