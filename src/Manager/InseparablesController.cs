/*
 * Reads and saves a line's inseparables through ServicioMovil.invocar on the INSEPARABLES
 * endpoint. A GET with the line under the query key "linea" returns an InseparablesEntity. A POST
 * with the entity as the body returns a MensajesAppEntity.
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
    /// Guarda o cambia los números inseparables de una línea ante el servicio.
    /// </summary>
    public class InseparablesController
    {
        private static InseparablesController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        /// <summary>
        /// The controller is created on first access. The null check is repeated inside the lock so
        /// that two threads that both saw null build only one controller.
        /// </summary>
        public static InseparablesController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new InseparablesController();
                        }
                    }
                }
                return instance;
            }
        }

        public InseparablesController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// The line is passed exactly as given, dashes included. The task is returned without being
        /// awaited.
        /// </summary>
        public Task<InseparablesEntity> getInseparables(string linea)
        {
            return ServicioMovil.invocar<InseparablesEntity>(client, ConstantsConfigurationList.INSEPARABLES, null, HttpMethod.Get, new Dictionary<string, string> { { "linea", linea } }, GetType().ToString());
        }

        public Task<MensajesAppEntity> setInseparables(InseparableSaveUpdateEntity data)
        {
            return ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.INSEPARABLES, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
