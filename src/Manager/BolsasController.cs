/*
 * Calls the mobile services for bundles. A GET with linea as the query returns the bundles offered
 * to a line. A POST goes to one of two purchase APIs. comprarBolsa and comprarBolsaPospago send
 * the same ComprarBolsaEntity and differ only in the API name, so the method called decides which
 * service handles the purchase. Instance returns one lazily created controller holding a single
 * client on the configured endpoint.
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
    /// Consulta las bolsas que el servicio ofrece a una línea y las compra (prepago y cuenta control
    /// contra el saldo, pospago a los cargos de la línea).
    /// </summary>
    public class BolsasController
    {
        private static BolsasController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        public static BolsasController Instance
        {
            get
            {
                // Double-checked creation: the lock is taken only while no instance exists, and
                // the inner check keeps racing threads from building two.
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new BolsasController();
                        }
                    }
                }
                return instance;
            }
        }

        public BolsasController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<BolsaEntity> getBolsas(string linea)
        {
            return ServicioMovil.invocar<BolsaEntity>(client, ConstantsConfigurationList.BOLSAS, null, HttpMethod.Get, new Dictionary<string, string> { { "linea", linea } }, GetType().ToString());
        }

        public Task<MensajesAppEntity> comprarBolsa(ComprarBolsaEntity data)
        {
            return ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.COMPRAR_BOLSA, data, HttpMethod.Post, null, GetType().ToString());
        }

        public Task<MensajesAppEntity> comprarBolsaPospago(ComprarBolsaEntity data)
        {
            return ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.COMPRAR_BOLSA_POSPAGO, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
