/*
 * Asks the mobile service for the preplans of a line with a GET keyed on "linea". It buys one with
 * a POST whose body is the purchase entity. Both calls go through ServicioMovil.invocar with this
 * class's type name.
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
    /// Preplanes que el servicio ofrece a una línea prepago, y la compra de uno con el saldo.
    /// </summary>
    public class PrePlanController
    {
        private static PrePlanController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        /// <summary>
        /// The controller is created lazily, with the null check repeated inside the lock for
        /// concurrent first calls.
        /// </summary>
        public static PrePlanController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new PrePlanController();
                        }
                    }
                }
                return instance;
            }
        }

        public PrePlanController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<PrePlanEntity> getPrePlanes(string linea)
        {
            Dictionary<string, string> consulta = new Dictionary<string, string> { { "linea", linea } };
            return ServicioMovil.invocar<PrePlanEntity>(client, ConstantsConfigurationList.PRE_PLANES, null, HttpMethod.Get, consulta, GetType().ToString());
        }

        /// <summary>
        /// Unlike getPrePlanes, this awaits the call, so the result is wrapped in a new task. The
        /// caller still receives the same MensajesAppEntity or exception.
        /// </summary>
        public async Task<MensajesAppEntity> ComprarBolsaPrePlanes(PrePlanCompraBolsaEntity data)
        {
            return await ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.COMPRAR_BOLSA_PRE_PLAN, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
