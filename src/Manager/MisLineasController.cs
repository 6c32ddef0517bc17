/*
 * Stores, reads and clears each user's lines in a local SQLite table, keyed by the Usuario column.
 * There is no service client here; each method opens its own DataAccess and creates the table when
 * needed. Errors are logged rather than thrown, so callers see an empty list or an unchanged
 * table.
 */
using System;
using System.Collections.Generic;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Lines of each user kept in the local database.
    /// </summary>
    public class MisLineasController
    {
        private static MisLineasController instance;
        private static readonly object padlock = new object();

        /// <summary>
        /// No constructor is declared, so the default public one exists. Instance builds the shared
        /// controller lazily, repeating the null check inside the lock.
        /// </summary>
        public static MisLineasController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new MisLineasController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Lineas guardadas del usuario; lista vacía cuando no hay
        /// </summary>
        public List<MisLineasEntity> getMisLineasLocal(string usuario)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MisLineasEntity>();
                try
                {
                    return sqlite.connectionSQLite.Query<MisLineasEntity>("SELECT * FROM [MisLineasEntity] WHERE [Usuario] = ?", usuario);
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    // A failed query returns an empty list, the same result as a user with no
                    // lines.
                    return new List<MisLineasEntity>();
                }
            }
        }

        /// <summary>
        /// Reemplaza las lineas del usuario por las dadas, con sus marcas de Favorita y Seleccionada
        /// </summary>
        public void saveMisLineas(string usuario, List<MisLineasEntity> lineas)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MisLineasEntity>();
                try
                {
                    // The delete and all the inserts share one transaction. If any insert fails,
                    // the user's previous lines are restored instead of being left partly
                    // replaced.
                    sqlite.connectionSQLite.RunInTransaction(() =>
                    {
                        sqlite.connectionSQLite.Execute("DELETE FROM [MisLineasEntity] WHERE [Usuario] = ?", usuario);
                        foreach (MisLineasEntity linea in lineas)
                        {
                            // Usuario is overwritten on each passed object, so entities carrying
                            // another user are saved under this one. An empty list just clears the
                            // user's lines.
                            linea.Usuario = usuario;
                            sqlite.connectionSQLite.Insert(linea);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        public void limpiarDatosMisLineasLocal(string usuario)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MisLineasEntity>();
                try
                {
                    // Only this user's rows are deleted; other users' lines stay.
                    sqlite.connectionSQLite.Execute("DELETE FROM [MisLineasEntity] WHERE [Usuario] = ?", usuario);
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }
    }
}
