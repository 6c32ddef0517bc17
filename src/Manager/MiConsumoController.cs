/*
 * Fetches a line's balance, consumption, consumption detail and plan from the mobile service. Each
 * method sends a GET to its own endpoint constant, with the line placed in the query by Linea.
 * Each returns the task from ServicioMovil.invocar without awaiting it, so results and exceptions
 * reach the caller through that task.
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
    /// Saldos, consumo, detalle de consumo y plan de una línea, consultados al servicio; null si falla.
    /// </summary>
    public class MiConsumoController
    {
        private static MiConsumoController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        /// <summary>
        /// The controller is created lazily. The null check is repeated inside the lock so that two
        /// threads that both saw null build only one controller.
        /// </summary>
        public static MiConsumoController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new MiConsumoController();
                        }
                    }
                }
                return instance;
            }
        }

        public MiConsumoController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<MiConsumoSectionsEntity> getMiConsumo(string linea)
        {
            return ServicioMovil.invocar<MiConsumoSectionsEntity>(client, ConstantsConfigurationList.MI_CONSUMO, null, HttpMethod.Get, Linea(linea), GetType().ToString());
        }

        public Task<MiPrepagoMiConsumoEntity> getMiPrepago(string linea)
        {
            return ServicioMovil.invocar<MiPrepagoMiConsumoEntity>(client, ConstantsConfigurationList.MI_PREPAGO, null, HttpMethod.Get, Linea(linea), GetType().ToString());
        }

        public Task<List<TablasMiPrepagoMiConsumoEntity>> getDetalleConsumo(string linea)
        {
            return ServicioMovil.invocar<List<TablasMiPrepagoMiConsumoEntity>>(client, ConstantsConfigurationList.DETALLE_CONSUMO, null, HttpMethod.Get, Linea(linea), GetType().ToString());
        }

        public Task<MiPlanEntity> getMiPlan(string linea)
        {
            return ServicioMovil.invocar<MiPlanEntity>(client, ConstantsConfigurationList.MI_PLAN, null, HttpMethod.Get, Linea(linea), GetType().ToString());
        }

        /// <summary>
        /// A new one-entry dictionary is built for every call under the key "linea". The line is
        /// passed as given, dashes included, and a null line becomes a null value.
        /// </summary>
        private static Dictionary<string, string> Linea(string linea)
        {
            return new Dictionary<string, string> { { "linea", linea } };
        }
    }
}
