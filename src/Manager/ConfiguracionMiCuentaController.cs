/*
 * Keeps the signed-in user's account in the local SQLite database and calls the services for
 * departments, municipalities, delivery and invoice options, and account updates. Each local read
 * or write opens its own DataAccess on the named database, and creating the MiCuentaEntity table
 * first lets it work on a fresh install. Service calls share one client held by the lazily created
 * singleton. ActivitySMSAuth stores the account through saveMiCuentaLocal during sign-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Account settings of the signed-in user kept in the local database.
    /// </summary>
    public class ConfiguracionMiCuentaController
    {
        private static ConfiguracionMiCuentaController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        public static ConfiguracionMiCuentaController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new ConfiguracionMiCuentaController();
                        }
                    }
                }
                return instance;
            }
        }

        public ConfiguracionMiCuentaController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// La cuenta que guardó el login, o null
        /// </summary>
        public MiCuentaEntity getMiCuentaLocal()
        {
            // using disposes the DataAccess after the read, even when the query throws.
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // The table is created first, so the first read on an empty database finds no row
                // instead of failing on a missing table.
                sqlite.connectionSQLite.CreateTable<MiCuentaEntity>();
                return sqlite.connectionSQLite.Table<MiCuentaEntity>().FirstOrDefault();
            }
        }

        public Task<List<DepartamentoEntity>> getDepartamentos()
        {
            return ServicioMovil.invocar<List<DepartamentoEntity>>(client, ConstantsConfigurationList.DEPARTAMENTOS, null, HttpMethod.Get, null, GetType().ToString());
        }

        public Task<List<MunicipioEntity>> getMunicipios(string departamento)
        {
            // The department goes to the service as the departamento query parameter.
            Dictionary<string, string> consulta = new Dictionary<string, string>() { { "departamento", departamento } };
            return ServicioMovil.invocar<List<MunicipioEntity>>(client, ConstantsConfigurationList.MUNICIPIOS, null, HttpMethod.Get, consulta, GetType().ToString());
        }

        public Task<MetodoEntregaTipoFacturaEntity> getMetodoEntregaTipoFactura()
        {
            return ServicioMovil.invocar<MetodoEntregaTipoFacturaEntity>(client, ConstantsConfigurationList.METODO_ENTREGA_TIPO_FACTURA, null, HttpMethod.Get, null, GetType().ToString());
        }

        /// <summary>
        /// Actualiza los datos de la cuenta ante el servicio
        /// </summary>
        public Task<MensajesAppEntity> actualizarMiCuenta(MiCuentaUpdateEntity data)
        {
            // This is the only call here sent with PUT; the reads use GET.
            return ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.ACTUALIZAR_MI_CUENTA, data, HttpMethod.Put, null, GetType().ToString());
        }

        /// <summary>
        /// Guarda la cuenta del usuario; la tabla guarda una sola
        /// </summary>
        public void saveMiCuentaLocal(MiCuentaEntity miCuenta)
        {
            // A null account is ignored and leaves any stored row untouched.
            if (miCuenta == null)
                return;

            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MiCuentaEntity>();
                try
                {
                    // Deleting every row before inserting keeps at most one account in the table.
                    // An error from either statement is logged with the class and method name and
                    // not rethrown, so the caller carries on.
                    sqlite.connectionSQLite.Execute("DELETE FROM [MiCuentaEntity]");
                    sqlite.connectionSQLite.Insert(miCuenta);
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }
    }
}
