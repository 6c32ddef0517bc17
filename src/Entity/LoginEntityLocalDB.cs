using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    /// <summary>[18-05-2017]: Define propiedades de la tabla "LoginEntity" se llena con información del usuario</summary>
    public class LoginEntityLocalDB
    {
        /// <summary>[20-05-2017]: Id del registro</summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>[31-05-2017]: Identificación del cliente</summary>
        [JsonProperty(PropertyName = "Cedula")]
        public string Usuario { get; set; }

        /// <summary>[31-05-2017]: Contraseña de acceso a portal</summary>
        [JsonProperty(PropertyName = "Clave")]
        public string Password { get; set; }

        /// <summary>[31-05-2017]: Correo del cliente</summary>
        [JsonProperty(PropertyName = "Correo")]
        public string Email { get; set; }

        /// <summary>[18-05-2017]: Recordar</summary>
        public bool Rercordar { get; set; }

        /// <summary>[18-08-2017]: Establece si hay una linea marcada como favorita</summary>
        public string LineaFavorita { get; set; }

        /// <summary>[27-05-2017]: Establece Linea Seleccionada</summary>
        public string LineaSeleccionada { get; set; }

		/// <summary>[12-11-2017]: Establece Nombre</summary>
		public string Nombre { get; set; }
    }
}
