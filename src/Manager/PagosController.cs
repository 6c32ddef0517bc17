/*
 * Reads from the mobile service a line's recharge amounts, payment methods and invoice, each as a
 * GET with the line under the query key "linea". It also reads the locally stored account from
 * SQLite. The service calls return ServicioMovil.invocar's task without awaiting it, while
 * getMiCuentaLocal is synchronous and opens its own connection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Valores y medios de pago de la recarga de una línea, y su factura, ante el servicio.
    /// </summary>
    public class PagosController
    {
        private static PagosController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        /// <summary>
        /// The controller is created lazily. The check inside the lock stops two threads from each
        /// building a controller.
        /// </summary>
        public static PagosController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new PagosController();
                        }
                    }
                }
                return instance;
            }
        }

        public PagosController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public Task<List<RechargeAmountsEntity>> getMontosRecarga(string linea)
        {
            return ServicioMovil.invocar<List<RechargeAmountsEntity>>(client, ConstantsConfigurationList.MONTOS_RECARGA, null, HttpMethod.Get, new Dictionary<string, string>() { { "linea", linea } }, GetType().ToString());
        }

        public Task<List<PaymentMethodsEntity>> getMetodosPago(string linea)
        {
            return ServicioMovil.invocar<List<PaymentMethodsEntity>>(client, ConstantsConfigurationList.METODOS_PAGO, null, HttpMethod.Get, new Dictionary<string, string>() { { "linea", linea } }, GetType().ToString());
        }

        public Task<MiFacturaEntity> getMiFactura(string linea)
        {
            return ServicioMovil.invocar<MiFacturaEntity>(client, ConstantsConfigurationList.MI_FACTURA, null, HttpMethod.Get, new Dictionary<string, string>() { { "linea", linea } }, GetType().ToString());
        }

        /// <summary>
        /// La cuenta guardada localmente (datos del pagador en la página de pago); null si no hay
        /// </summary>
        public MiCuentaEntity getMiCuentaLocal()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Creating the table first lets this run on a database that never had it,
                // returning null instead of an error.
                sqlite.connectionSQLite.CreateTable<MiCuentaEntity>();
                // Only the first row is read. With no ORDER BY, which row comes first is not fixed
                // when several account rows exist.
                return sqlite.connectionSQLite.Table<MiCuentaEntity>().FirstOrDefault();
            }
        }
    }
}
