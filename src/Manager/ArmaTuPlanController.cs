/*
 * Wraps the service calls for building a custom plan: a GET of the offer for a line, and a POST of
 * the purchase of the chosen resources. A lazily created singleton owns one MobileServiceClient on
 * the configured endpoint. Each call goes through ServicioMovil.invocar with the API name, the
 * body, the HTTP method, the query parameters and this class name. ValorTuLego is a static list,
 * so its contents persist across screens until cleared.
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
    /// Arma tu plan: las ofertas de la línea y la compra de los recursos escogidos.
    /// </summary>
    public class ArmaTuPlanController
    {
        private static ArmaTuPlanController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        /// <summary>Recursos escogidos en pantalla: uno por tipo de tráfico.</summary>
        public static List<ControlValorTuLego> ValorTuLego = new List<ControlValorTuLego>();

        public static ArmaTuPlanController Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check under
                // padlock stops two threads that both saw null from each building an instance.
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new ArmaTuPlanController();
                        }
                    }
                }
                return instance;
            }
        }

        public ArmaTuPlanController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<ArmaTuPlanLego2Entity> GetArmaTuPlan(string linea)
        {
            return ServicioMovil.invocar<ArmaTuPlanLego2Entity>(client, ConstantsConfigurationList.ARMA_TU_PLAN, null, HttpMethod.Get, new Dictionary<string, string> { { "linea", linea } }, GetType().ToString());
        }

        public Task<MensajesAppEntity> PostComprarBolsa(string pantalla, string valor, string linea, List<ItemBolsaLegoEntity> recursos, string vigencia)
        {
            // The anonymous object takes its property names from the parameters, so renaming a
            // parameter renames the property passed as the request body.
            var data = new { pantalla, valor, linea, recursos, vigencia };
            return ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.COMPRAR_ARMA_TU_PLAN, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
