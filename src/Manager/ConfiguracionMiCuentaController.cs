using System;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Account settings of the signed-in user kept in the local database.
    /// </summary>
    public class ConfiguracionMiCuentaController
    {
        private static ConfiguracionMiCuentaController instance;
        private static readonly object padlock = new object();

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

        /// <summary>
        /// Guarda la cuenta del usuario; la tabla guarda una sola
        /// </summary>
        public void saveMiCuentaLocal(MiCuentaEntity miCuenta)
        {
            if (miCuenta == null)
                return;

            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MiCuentaEntity>();
                try
                {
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
