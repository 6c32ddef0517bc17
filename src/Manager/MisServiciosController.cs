/*
 * Fetches from the mobile service the services of a line and the promotions for a line type. Each
 * is a GET that returns the task from ServicioMovil.invocar without awaiting it.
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
    /// Los servicios de una línea y las promociones de su tipo de línea.
    /// </summary>
    public class MisServiciosController
    {
        private static MisServiciosController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        /// <summary>
        /// The controller is created lazily. The null check repeated inside the lock keeps
        /// concurrent first calls from building two controllers.
        /// </summary>
        public static MisServiciosController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new MisServiciosController();
                        }
                    }
                }
                return instance;
            }
        }

        public MisServiciosController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<List<MisServiciosEntity>> getMisServicios(string linea)
        {
            return ServicioMovil.invocar<List<MisServiciosEntity>>(client, ConstantsConfigurationList.MIS_SERVICIOS, null, HttpMethod.Get, new Dictionary<string, string> { { "linea", linea } }, GetType().ToString());
        }

        public Task<List<string>> getPromociones(string idTipoLinea)
        {
            // The line type id is taken as a string under the query key "idTipoLinea", whereas
            // getMisServicios is keyed on the line itself. The result is a plain list of strings.
            return ServicioMovil.invocar<List<string>>(client, ConstantsConfigurationList.PROMOCIONES, null, HttpMethod.Get, new Dictionary<string, string> { { "idTipoLinea", idTipoLinea } }, GetType().ToString());
        }
    }
}
