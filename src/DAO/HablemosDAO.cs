/*
 * Reads and writes HablemosEntity rows in the local SQLite database named by DATABASE_LOCAL_NAME.
 * Each method opens its own DataAccess in a using block and runs CreateTable so the table exists
 * before querying. The connection is disposed on exit, so no connection is shared between calls.
 * Errors inside the try blocks are logged and become false, null or a silent no-op rather than
 * reaching the caller.
 */
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using System;
using System.Reflection;

namespace PrivoTec.DAO
{
    class HablemosDAO
    {
        /// <summary>
        /// Reports whether the table holds at least one row by loading every row and checking the
        /// count. An empty table gives false, and so does any query failure.
        /// </summary>
        public bool isHablemosEntityInDB()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Crear la tabla en la base de datos local
                sqlite.connectionSQLite.CreateTable<HablemosEntity>();

                // CreateTable runs before this try, so a failure while creating the table escapes
                // to the caller instead of returning false.
                try
                {
                    // Se contabilizan los datos de la tabla
                    var data = sqlite.connectionSQLite.Query<HablemosEntity>("SELECT * FROM [HablemosEntity]");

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
        /// Looks up one row by primary key. sqlite-net's Get throws when no row has that key, so
        /// the catch turns a missing ID into null, as it does any other failure.
        /// </summary>
        public HablemosEntity getHablemosEntity(int ID)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Crear la tabla en la base de datos local
                sqlite.connectionSQLite.CreateTable<HablemosEntity>();
                try
                {
                    // Se devuelve el dato de la tabla
                    HablemosEntity rowHablemosEntity = sqlite.connectionSQLite.Get<HablemosEntity>(ID);

                    if (rowHablemosEntity != null)
                        return rowHablemosEntity;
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

        /// <summary>
        /// Chooses update or insert by whether any row already exists. With rows present, the
        /// entity is written with Update, which matches on its primary key. With none, it is
        /// inserted. For example, an empty table leads to Insert, while a table with one row leads
        /// to an Update of the row whose key equals the entity's.
        /// </summary>
        public void saveHablemosEntity(HablemosEntity rowHablemosEntity)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                // Crear la tabla en la base de datos local
                sqlite.connectionSQLite.CreateTable<HablemosEntity>();

                try
                {
                    // Se contabilizan los datos de la tabla
                    var data = sqlite.connectionSQLite.Query<PreguntameEntity>("SELECT * FROM [HablemosEntity]");

                    // Si el conteo de datos es mayor que 0, entonces actualiza
                    if (data.Count > 0)
                        sqlite.connectionSQLite.Update(rowHablemosEntity);
                    // Sino, los inserta
                    else
                    {
                        // A null entity is skipped on the insert path, so the table stays empty.
                        if (rowHablemosEntity != null)
                            sqlite.connectionSQLite.Insert(rowHablemosEntity);
                    }
                }
                catch (Exception ex)
                {
                    System.Console.Out.WriteLine(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }
    }
}
