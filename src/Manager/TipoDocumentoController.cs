/*
 * Reads and replaces the document types stored in the local SQLite database. Each call opens its
 * own DataAccess, which the using block disposes when it ends. Both methods create the table
 * first, and that step only adds it when missing, so they also work on a fresh install. Saving
 * deletes all rows and then inserts the new list as two separate statements. If the insert fails
 * after the delete, the table keeps whatever it holds at that point, and the error is only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Document types kept in the local database.
    /// </summary>
    public class TipoDocumentoController
    {
        private static TipoDocumentoController instance;
        private static readonly object padlock = new object();

        public static TipoDocumentoController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            // The inner test stops two threads that both saw null from each
                            // creating an instance.
                            instance = new TipoDocumentoController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Los tipos de documento guardados
        /// </summary>
        public List<TipoDocumentoEntity> getTipoDocumento()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<TipoDocumentoEntity>();
                // Returns an empty list, not null, when nothing has been saved.
                return sqlite.connectionSQLite.Table<TipoDocumentoEntity>().ToList();
            }
        }

        /// <summary>
        /// Reemplaza los tipos de documento guardados
        /// </summary>
        public void saveTipoDocumento(List<TipoDocumentoEntity> tiposDocumento)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<TipoDocumentoEntity>();
                try
                {
                    sqlite.connectionSQLite.Execute("DELETE FROM [TipoDocumentoEntity]");
                    // An empty list leaves the table empty.
                    sqlite.connectionSQLite.InsertAll(tiposDocumento);
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged and the caller gets no signal, so a
                    // failed save looks the same as a successful one.
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }
    }
}
