/*
 * Registers a new user and fetches the terms and conditions for a given screen. Both calls go
 * through ServicioMovil.invocar with this instance's MobileServiceClient, built once on the
 * configured endpoint. Each task completes with null when the call or its parsing fails, and never
 * throws for those cases. Callers share one instance through Instance, created under a
 * double-checked lock.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Registro de un usuario nuevo ante el servicio y los términos y condiciones que acepta.
    /// </summary>
    public class RegistroUsuarioController
    {
        private static RegistroUsuarioController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        public static RegistroUsuarioController Instance
        {
            get
            {
                // The outer test avoids the lock once the instance exists, and the inner test
                // stops two racing threads from both creating one.
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new RegistroUsuarioController();
                        }
                    }
                }
                return instance;
            }
        }

        public RegistroUsuarioController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// Registro00: registrado; Registro01: el documento ya está registrado
        /// </summary>
        public Task<MensajesAppEntity> registrarUsuario(RegistroUsuarioEntity data)
        {
            // Sends data as a JSON POST body with no query. A null result means the call failed,
            // not that the service refused the registration; a refusal arrives as a message inside
            // the entity.
            return ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.REGISTRO_USUARIO, data, HttpMethod.Post, null, GetType().ToString());
        }

        /// <summary>
        /// Los términos y condiciones de la vista (Enumeradores.UrlTerminosyCondiciones)
        /// </summary>
        public Task<TerminosyCondicionesEntity> getTerminosyCondiciones(Enumeradores.UrlTerminosyCondiciones vista)
        {
            // For an int-backed enum, GetHashCode returns the member's numeric value, so a member
            // worth 2 sends id=2.
            Dictionary<string, string> consulta = new Dictionary<string, string>() { { "id", vista.GetHashCode().ToString() } };
            // GET with no body. The screen is chosen only through the id query parameter.
            return ServicioMovil.invocar<TerminosyCondicionesEntity>(client, ConstantsConfigurationList.TERMINOS_CONDICIONES, null, HttpMethod.Get, consulta, GetType().ToString());
        }
    }
}
