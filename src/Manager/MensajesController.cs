/*
 * Keeps received messages, the per-line message limit and each user's push settings in the local
 * SQLite database, and talks to the mobile service for the limit and the push-hub registration.
 * Every local method opens its own DataAccess and runs CreateTable first, so any of them works on
 * a fresh database and in any order. getMaximoNumMensajesBakEnd stores the single limit row that
 * saveMensaje reads to prune each line; until it has run, lines are never pruned. For the hub,
 * getRegistrationIdFromHub gets an id, registerDeviceInHubNotification attaches the line tags, and
 * updateHubNotificationRegistrationId keeps both ids for the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Inbox messages and push settings kept locally, and the push-hub registration on the services.
    /// </summary>
    public class MensajesController
    {
        private static MensajesController instance;
        private MobileServiceClient client;

        private static readonly object padlock = new object();

        /// <summary>
        /// The controller is created lazily, with the null check repeated inside the lock. The
        /// constructor is public, and each instance builds its own MobileServiceClient.
        /// </summary>
        public static MensajesController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new MensajesController();
                        }
                    }
                }
                return instance;
            }
        }

        public MensajesController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// Consulta el máximo de mensajes que se guardan por linea y lo guarda localmente
        /// </summary>
        public async Task<MaximoNumMensajesEntity> getMaximoNumMensajesBakEnd()
        {
            MaximoNumMensajesEntity maximo = await ServicioMovil.invocar<MaximoNumMensajesEntity>(client, ConstantsConfigurationList.MAXIMO_MENSAJES, null, HttpMethod.Get, null, GetType().ToString());
            // A null result skips the write, so the previously stored limit stays in use.
            if (maximo != null)
            {
                using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
                {
                    sqlite.connectionSQLite.CreateTable<MaximoNumMensajesEntity>();
                    // Deleting before inserting keeps exactly one limit row, which saveMensaje
                    // reads with FirstOrDefault.
                    sqlite.connectionSQLite.Execute("DELETE FROM [MaximoNumMensajesEntity]");
                    sqlite.connectionSQLite.Insert(maximo);
                }
            }
            return maximo;
        }

        public ControlNotificationsEntity getInfoControlNotifications(string usuario)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<ControlNotificationsEntity>();
                try
                {
                    return sqlite.connectionSQLite.Query<ControlNotificationsEntity>("SELECT * FROM [ControlNotificationsEntity] WHERE [Usuario] = ?", usuario).FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // Errors are logged and returned as null, the same result as a user with no
                    // saved settings, so callers see both cases alike.
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Guarda la configuración de notificaciones; una por usuario
        /// </summary>
        public void saveControlNotifications(ControlNotificationsEntity control)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<ControlNotificationsEntity>();
                try
                {
                    // Deleting by Usuario before inserting keeps one row per user. The two
                    // statements run outside a transaction, so if the insert throws, the delete
                    // has already happened and the error is only logged.
                    sqlite.connectionSQLite.Execute("DELETE FROM [ControlNotificationsEntity] WHERE [Usuario] = ?", control.Usuario);
                    sqlite.connectionSQLite.Insert(control);
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        public void updateHubNotificationRegistrationId(string usuario, string hubRegistrationId, string gcmRegistrationId)
        {
            // A user with no saved row starts with notifications turned on. An existing row keeps
            // its RecibirNotificaciones value, and only its two ids are replaced.
            ControlNotificationsEntity control = getInfoControlNotifications(usuario) ?? new ControlNotificationsEntity() { Usuario = usuario, RecibirNotificaciones = true };
            control.RegistrationId = hubRegistrationId;
            control.RegisterIdAPA = gcmRegistrationId;
            saveControlNotifications(control);
        }

        /// <summary>
        /// Pide al hub un registro nuevo para el dispositivo; null si falla
        /// </summary>
        public async Task<string> getRegistrationIdFromHub(string gcmRegistrationId)
        {
            // Only the platform and the device token are sent here. The line tags are attached
            // later by the PUT in registerDeviceInHubNotification.
            RegisterDeviceHubEntity data = new RegisterDeviceHubEntity() { Platform = "gcm", Handle = gcmRegistrationId };
            return await ServicioMovil.invocar<string>(client, ConstantsConfigurationList.REGISTRO_HUB, data, HttpMethod.Post, null, GetType().ToString());
        }

        /// <summary>
        /// Registra el dispositivo en el hub con las lineas como etiquetas; el servicio devuelve el registro guardado
        /// </summary>
        public async Task<RegisterDeviceHubEntity> registerDeviceInHubNotification(string hubRegistrationId, string gcmRegistrationId, List<string> numeros)
        {
            RegisterDeviceHubEntity data = new RegisterDeviceHubEntity() { Platform = "gcm", Handle = gcmRegistrationId, Tags = numeros.ToArray() };
            // The hub registration id travels in the query string as "id", while the body carries
            // the token and the tags. numeros must not be null, because ToArray is called on it.
            Dictionary<string, string> consulta = new Dictionary<string, string>() { { "id", hubRegistrationId } };
            return await ServicioMovil.invocar<RegisterDeviceHubEntity>(client, ConstantsConfigurationList.REGISTRO_HUB, data, HttpMethod.Put, consulta, GetType().ToString());
        }

        public int getLastIdMensaje()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MensajeEntity>();
                // IFNULL makes an empty table give 0, so the first message saved with Id -1 gets
                // Id 1.
                return sqlite.connectionSQLite.ExecuteScalar<int>("SELECT IFNULL(MAX([Id]), 0) FROM [MensajeEntity]");
            }
        }

        /// <summary>
        /// Mensajes sin leer de la linea (sin guiones)
        /// </summary>
        public int getNoMensajesSinLeer(string linea)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MensajeEntity>();
                // Null becomes empty and dashes are removed, so "300-123-4567" matches rows stored
                // as "3001234567". Read = 0 restricts the count to unread rows.
                return sqlite.connectionSQLite.ExecuteScalar<int>("SELECT COUNT(*) FROM [MensajeEntity] WHERE [Linea] = ? AND [Read] = 0", (linea ?? string.Empty).Replace("-", string.Empty));
            }
        }

        /// <summary>
        /// Mensajes de la linea (sin guiones), el más reciente primero
        /// </summary>
        public List<MensajeEntity> getMensajes(string linea)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MensajeEntity>();
                return sqlite.connectionSQLite.Query<MensajeEntity>("SELECT * FROM [MensajeEntity] WHERE [Linea] = ? ORDER BY [Id] DESC", (linea ?? string.Empty).Replace("-", string.Empty));
            }
        }

        public void marcarMensajeLeido(int id)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MensajeEntity>();
                // An id that is not in the table updates nothing and raises no error.
                sqlite.connectionSQLite.Execute("UPDATE [MensajeEntity] SET [Read] = 1 WHERE [Id] = ?", id);
            }
        }

        /// <summary>
        /// Guarda el mensaje (Id -1: el siguiente libre); la linea conserva solo los más recientes hasta el máximo del servicio
        /// </summary>
        public void saveMensaje(Context context, MensajeEntity mensaje)
        {
            // The next id comes from the current maximum: a maximum of 41 gives 42. The message's
            // own Linea is stored as given, without dash removal.
            if (mensaje.Id == -1)
                mensaje.Id = getLastIdMensaje() + 1;

            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<MensajeEntity>();
                sqlite.connectionSQLite.CreateTable<MaximoNumMensajesEntity>();
                try
                {
                    // InsertOrReplace lets a message whose Id already exists overwrite the old row
                    // instead of failing.
                    sqlite.connectionSQLite.InsertOrReplace(mensaje);
                    MaximoNumMensajesEntity maximo = sqlite.connectionSQLite.Table<MaximoNumMensajesEntity>().FirstOrDefault();
                    // Pruning runs only when a limit row exists with Cantidad above 0. For
                    // example, with Cantidad 20 and 21 messages on the line, the subquery keeps
                    // the 20 highest Ids and deletes the lowest one. Other lines are untouched.
                    if (maximo != null && maximo.Cantidad > 0)
                        sqlite.connectionSQLite.Execute("DELETE FROM [MensajeEntity] WHERE [Linea] = ? AND [Id] NOT IN (SELECT [Id] FROM [MensajeEntity] WHERE [Linea] = ? ORDER BY [Id] DESC LIMIT ?)", mensaje.Linea, mensaje.Linea, maximo.Cantidad);
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }
    }
}
