/*
 * Stores and retrieves PreguntameEntity rows in the local SQLite database named by
 * DATABASE_LOCAL_NAME. Each call opens and disposes its own DataAccess connection and runs
 * CreateTable first, so the table exists before any query. Failures inside the try blocks are
 * logged, and the caller receives false, null or nothing.
 */
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using System;
using System.Reflection;

namespace PrivoTec.DAO
{
    class PreguntameDAO
    {
        /// <summary>
        /// Chooses between update and insert by whether the table holds any row. With one or more
        /// rows, Update writes the entity over the row with the same primary key. With none, a
        /// non-null entity is inserted.
        /// </summary>
        public void savePreguntameEntity(PreguntameEntity rowPreguntameEntity)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Crear la tabla en la base de datos local
                sqlite.connectionSQLite.CreateTable<PreguntameEntity>();

                // CreateTable runs outside this try, so an error creating the table reaches the
                // caller instead of being logged.
                try
                {
                    // Se contabilizan los datos de la tabla
                    var data = sqlite.connectionSQLite.Query<PreguntameEntity>("SELECT * FROM [PreguntameEntity]");

                    // Si el conteo de datos es mayor que 0, entonces actualiza
                    if (data.Count > 0)
                        sqlite.connectionSQLite.Update(rowPreguntameEntity);
                    // Sino, los inserta
                    else
                    {
                        if (rowPreguntameEntity != null)
                            sqlite.connectionSQLite.Insert(rowPreguntameEntity);
                    }
                }
                catch (Exception ex)
                {
                    System.Console.Out.WriteLine(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        /// <summary>
        /// Loads all rows and returns true when the count exceeds zero. For example, 0 rows gives
        /// false, 2 rows gives true, and a failed query also gives false.
        /// </summary>
        public bool isPreguntameEntityInDB()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Crear la tabla en la base de datos local
                sqlite.connectionSQLite.CreateTable<PreguntameEntity>();

                try
                {
                    // Se contabilizan los datos de la tabla
                    var data = sqlite.connectionSQLite.Query<PreguntameEntity>("SELECT * FROM [PreguntameEntity]");

                    if (data.Count > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    System.Console.Out.WriteLine(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Fetches by primary key. Get throws when the key has no row, so both a missing ID and any
        /// other error come back as null from the catch.
        /// </summary>
        public PreguntameEntity getPreguntameEntity(int ID)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Crear la tabla en la base de datos local
                sqlite.connectionSQLite.CreateTable<PreguntameEntity>();
                try
                {
                    // Se devuelve el dato de la tabla
                    PreguntameEntity rowPreguntameEntity = sqlite.connectionSQLite.Get<PreguntameEntity>(ID);

                    if (rowPreguntameEntity != null)
                        return rowPreguntameEntity;
                    else
                        return null;
                }
                catch (Exception ex)
                {
                    System.Console.Out.WriteLine(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    return null;
                }
            }
        }
    }
}
