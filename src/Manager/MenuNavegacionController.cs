/*
 * Downloads the drawer entries for every line type from the mobile service, caches them in a local
 * SQLite table, and serves the entries of one line type from that cache. cargarMenuPrincipal
 * refreshes the cache and then reads it, so a failed download still returns whatever was cached
 * earlier. The chosen option is kept both on the in-memory list and in the table through
 * OpcionSeleccionada. ItemsMenuList gives names to the per-line-type enum ids so that selection
 * code can compare item ids against them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Drawer menu: downloaded from the services, cached locally and read by line type.
    /// </summary>
    public class MenuNavegacionController
    {
        /// <summary>
        /// Opciones del menú, con los ids de Enumeradores.OpcionesMenuPrepago/Postpago/CuentaControl
        /// </summary>
        public enum ItemsMenuList
        {
            // Prepago
            ConsultaTuSaldo = Enumeradores.OpcionesMenuPrepago.MI_PREPAGO,
            Cuenta = Enumeradores.OpcionesMenuPrepago.MI_CONSUMO,
            Recargas = Enumeradores.OpcionesMenuPrepago.RECARGAS,
            ConBolsas = Enumeradores.OpcionesMenuPrepago.COMPRAR_BOLSAS,
            PasaSaldo = Enumeradores.OpcionesMenuPrepago.PASA_SALDO,
            Informacion = Enumeradores.OpcionesMenuPrepago.INFORMACION,
            ContactanosMiCuenta = Enumeradores.OpcionesMenuPrepago.CONFIGURACION,
            Salir = Enumeradores.OpcionesMenuPrepago.CERRAR_SESION,
            NotificacionesForPrepago = Enumeradores.OpcionesMenuPrepago.MENSAJES,
            MisServiciosPrepago = Enumeradores.OpcionesMenuPrepago.MIS_SERVICIOS,
            InseparablesPrepago = Enumeradores.OpcionesMenuPrepago.INSEPARABLES,
            ArmaTuPlanPrepago = Enumeradores.OpcionesMenuPrepago.ARMA_TU_PLAN,
            Plandatos = Enumeradores.OpcionesMenuPrepago.PREPLAN,
            PromocionesPrepago = Enumeradores.OpcionesMenuPrepago.PROMOCIONES,
            NavegaSinPreocupamentePrepago = Enumeradores.OpcionesMenuPrepago.ROAMING,
            // Postpago
            ConsultaTuPlan = Enumeradores.OpcionesMenuPostpago.MI_PLAN,
            CuentaControlPlus = Enumeradores.OpcionesMenuPostpago.MI_CONSUMO,
            TrasladoConsumos = Enumeradores.OpcionesMenuPostpago.BOLSAS,
            InformacionPostpago = Enumeradores.OpcionesMenuPostpago.INFORMACION,
            ContactanosMiCuentaPostpago = Enumeradores.OpcionesMenuPostpago.CONFIGURACION,
            SalirPostpago = Enumeradores.OpcionesMenuPostpago.CERRAR_SESION,
            MiFactura = Enumeradores.OpcionesMenuPostpago.MI_FACTURA,
            Notificaciones = Enumeradores.OpcionesMenuPostpago.MENSAJES,
            MisServicios = Enumeradores.OpcionesMenuPostpago.MIS_SERVICIOS,
            Promociones = Enumeradores.OpcionesMenuPostpago.PROMOCIONES,
            Inseparables = Enumeradores.OpcionesMenuPostpago.INSEPARABLES,
            NavegaSinPreocupamente = Enumeradores.OpcionesMenuPostpago.ROAMING,
            // Cuenta control
            ConsultaTuPlanControl = Enumeradores.OpcionesMenuCuentaControl.MI_PLAN,
            MiConsumoControl = Enumeradores.OpcionesMenuCuentaControl.MI_CONSUMO,
            RecargasControl = Enumeradores.OpcionesMenuCuentaControl.RECARGAS,
            TrasladoConsumosControl = Enumeradores.OpcionesMenuCuentaControl.BOLSAS,
            MiFacturaControl = Enumeradores.OpcionesMenuCuentaControl.MI_FACTURA,
            InformacionControl = Enumeradores.OpcionesMenuCuentaControl.INFORMACION,
            ContactanosMiCuentaControl = Enumeradores.OpcionesMenuCuentaControl.CONFIGURACION,
            SalirControl = Enumeradores.OpcionesMenuCuentaControl.CERRAR_SESION,
            PasaSaldoControl = Enumeradores.OpcionesMenuCuentaControl.PASA_SALDO,
            NotificacionesControl = Enumeradores.OpcionesMenuCuentaControl.MENSAJES,
            MisServiciosControl = Enumeradores.OpcionesMenuCuentaControl.MIS_SERVICIOS,
            InseparablesControl = Enumeradores.OpcionesMenuCuentaControl.INSEPARABLES,
            ArmaTuPlanControl = Enumeradores.OpcionesMenuCuentaControl.ARMA_TU_PLAN,
            PromocionesControl = Enumeradores.OpcionesMenuCuentaControl.PROMOCIONES,
            NavegaSinPreocupamenteControl = Enumeradores.OpcionesMenuCuentaControl.ROAMING,
        }

        private static MenuNavegacionController instance;
        private MobileServiceClient client;

        private static readonly object padlock = new object();

        /// <summary>
        /// The controller is created lazily on first access. The second null check inside the lock
        /// covers two threads that both saw null.
        /// </summary>
        public static MenuNavegacionController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new MenuNavegacionController();
                        }
                    }
                }
                return instance;
            }
        }

        public MenuNavegacionController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// Descarga el menú de todos los tipos de linea y reemplaza el guardado; null si falla (el guardado se conserva)
        /// </summary>
        public async Task<List<MenuNavegacionEntity>> getAllItemsMenuInBackgroundAndSave()
        {
            List<MenuNavegacionEntity> items = await ServicioMovil.invocar<List<MenuNavegacionEntity>>(client, ConstantsConfigurationList.MENU_NAVEGACION, null, HttpMethod.Get, null, GetType().ToString());
            // A null download skips the write, so the previous cache stays usable.
            if (items != null)
            {
                using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
                {
                    sqlite.connectionSQLite.CreateTable<MenuNavegacionEntity>();
                    try
                    {
                        // DeleteAll and InsertAll run in one transaction. A failure rolls both
                        // back, leaving the old menu rather than an empty table, and is then
                        // logged.
                        sqlite.connectionSQLite.RunInTransaction(() =>
                        {
                            sqlite.connectionSQLite.DeleteAll<MenuNavegacionEntity>();
                            sqlite.connectionSQLite.InsertAll(items);
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    }
                }
            }
            // The downloaded list is returned even when saving it failed, so the caller's copy and
            // the cache can differ.
            return items;
        }

        /// <summary>
        /// True cuando el menú ya está guardado localmente
        /// </summary>
        public bool ValidarItemsMenuLocalDB()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MenuNavegacionEntity>();
                // The count covers all line types, so a cache holding only other line types'
                // entries still returns true.
                return sqlite.connectionSQLite.Table<MenuNavegacionEntity>().Count() > 0;
            }
        }

        /// <summary>
        /// Descarga y guarda el menú, y devuelve el del tipo de linea
        /// </summary>
        public async Task<List<MenuNavegacionEntity>> cargarMenuPrincipal(Context context, int idTipoLinea)
        {
            // The download result is discarded, and the return always comes from the cache. That
            // cache is empty if no download has ever been saved.
            await getAllItemsMenuInBackgroundAndSave();
            return getLocalMenuNavigation(idTipoLinea);
        }

        /// <summary>
        /// Menú guardado del tipo de linea, en su orden
        /// </summary>
        public List<MenuNavegacionEntity> getLocalMenuNavigation(int idTipoLinea)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MenuNavegacionEntity>();
                try
                {
                    // idTipoLinea is bound as a string. Orden is cast to INTEGER so that the order
                    // is numeric, for example 2, 9, 10 instead of the text order 10, 2, 9.
                    return sqlite.connectionSQLite.Query<MenuNavegacionEntity>("SELECT * FROM [MenuNavegacionEntity] WHERE [IdTipoLinea] = ? ORDER BY CAST([Orden] AS INTEGER)", idTipoLinea.ToString());
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    // A failed query yields an empty list, so the caller gets no entries instead
                    // of an exception.
                    return new List<MenuNavegacionEntity>();
                }
            }
        }

        /// <summary>
        /// Marca la opción elegida (en la lista y en lo guardado) para que la pantalla siguiente la muestre;
        /// cerrar sesión no abre pantalla, así que no se marca
        /// </summary>
        public void SeleccionarOpcion(int idTipoLinea, int idItem, List<MenuNavegacionEntity> items)
        {
            // The three logout ids are checked by their per-line-type names. When one matches,
            // both the list and the table keep their previous marks.
            if (idItem == (int)ItemsMenuList.Salir || idItem == (int)ItemsMenuList.SalirPostpago || idItem == (int)ItemsMenuList.SalirControl)
                return;
            foreach (MenuNavegacionEntity item in items)
                item.OpcionSeleccionada = item.Id == idItem;

            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MenuNavegacionEntity>();
                // ([Id] = ?) evaluates to 1 or 0, so a single statement marks the chosen row and
                // clears the others for that line type. Rows of other line types keep their marks.
                sqlite.connectionSQLite.Execute("UPDATE [MenuNavegacionEntity] SET [OpcionSeleccionada] = ([Id] = ?) WHERE [IdTipoLinea] = ?", idItem, idTipoLinea.ToString());
            }
        }

        /// <summary>
        /// Quita la marca guardada de las opciones de la lista; la lista mostrada la conserva
        /// </summary>
        public void LimpiarOpcionSeleccionada(List<MenuNavegacionEntity> items)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MenuNavegacionEntity>();
                // One UPDATE runs per item, outside any transaction and with no line-type filter.
                // An empty list changes nothing.
                foreach (MenuNavegacionEntity item in items)
                    sqlite.connectionSQLite.Execute("UPDATE [MenuNavegacionEntity] SET [OpcionSeleccionada] = 0 WHERE [Id] = ?", item.Id);
            }
        }
    }
}
