/*
 * Roaming calls for a line. A GET returns its bundles, and a POST buys a chosen bundle. The
 * purchase builds a ComprarBolsaRoamingEntity from the bundle's ids and dates plus the line, the
 * identification number and the price as text. Both calls return BolsaRoamingEntity through
 * ServicioMovil.invocar on one client held by the lazily created singleton.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Bolsas, tarifas e información de roaming de una línea, y la compra de una bolsa con sus fechas.
    /// </summary>
    public class BolsasRoamingController
    {
        private static BolsasRoamingController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        public static BolsasRoamingController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new BolsasRoamingController();
                        }
                    }
                }
                return instance;
            }
        }

        public BolsasRoamingController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<BolsaRoamingEntity> getBolsasRoaming(string linea)
        {
            // The line is sent as the linea query parameter of the GET.
            Dictionary<string, string> consulta = new Dictionary<string, string> { { "linea", linea } };
            return ServicioMovil.invocar<BolsaRoamingEntity>(client, ConstantsConfigurationList.BOLSAS_ROAMING, null, HttpMethod.Get, consulta, GetType().ToString());
        }

        public async Task<BolsaRoamingEntity> comprarBolsaRoaming(MiBolsaRoamingEntity bolsa, string linea, string numeroIdentificacion)
        {
            // The price is formatted with the invariant culture, so any decimal separator is a
            // dot. For example, 12.5 becomes "12.5" even on a device set to a comma locale. A null
            // bolsa throws here, before any request is made.
            ComprarBolsaRoamingEntity data = new ComprarBolsaRoamingEntity(bolsa.ProdItemId, bolsa.ProductId, bolsa.PortId, bolsa.FechaInicio,
                bolsa.FechaFin, linea, numeroIdentificacion, bolsa.Precio.ToString(CultureInfo.InvariantCulture));
            // The purchase result is read as the same BolsaRoamingEntity type that the query
            // returns.
            return await ServicioMovil.invocar<BolsaRoamingEntity>(client, ConstantsConfigurationList.COMPRAR_BOLSA_ROAMING, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
