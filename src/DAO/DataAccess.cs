/*
 * Opens a sqlite-net connection to "<name>.db3" in the app's personal folder. The DAO methods
 * create one per operation inside a using block, so Dispose closes it when that operation ends.
 */
using Android.Util;
using PrivoTec.Entity;
using SQLite;
using System;
using System.IO;
using System.Reflection;

namespace PrivoTec.DAO
{
    class DataAccess : IDisposable
    {
        public SQLiteConnection connectionSQLite;

        public DataAccess(string dataBaseName)
        {
            // Establece la comunicación con la base de datos local
            try
            {
                // The second argument, true, makes the connection store DateTime values as ticks.
                this.connectionSQLite = new SQLiteConnection(Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), dataBaseName + ".db3"), true);
            }
            catch (SQLiteException ex)
            {
                Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        public void Dispose()
        {
            // Cerrar la conexión a la BD
            this.connectionSQLite.Dispose();
        }
    }
}
