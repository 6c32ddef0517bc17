using Android.Util;
using PrivoTec.ConstantsConfiguration;
using System;
using System.Collections.Generic;

namespace PrivoTec.DAO
{
    /// <summary>
    /// Tablas locales que se guardan enteras: lo descargado reemplaza lo que habia.
    /// </summary>
    class TablaLocalDAO
    {
        /// <summary>
        /// Reemplaza las filas de la tabla por las dadas
        /// </summary>
        public static void reemplazar<T>(IEnumerable<T> filas) where T : new()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<T>();
                try
                {
                    sqlite.connectionSQLite.RunInTransaction(() =>
                    {
                        sqlite.connectionSQLite.DeleteAll<T>();
                        sqlite.connectionSQLite.InsertAll(filas, false);
                    });
                }
                catch (Exception ex)
                {
                    Log.Error(typeof(T).ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        /// <summary>
        /// Filas guardadas de la tabla; lista vacía cuando no hay
        /// </summary>
        public static List<T> todas<T>() where T : new()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<T>();
                try
                {
                    return sqlite.connectionSQLite.Table<T>().ToList();
                }
                catch (Exception ex)
                {
                    Log.Error(typeof(T).ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    return new List<T>();
                }
            }
        }
    }
}
