/*
 * Receives cloud push messages, stores each one as an unread inbox entry, updates the launcher
 * badge and shows a system notification. It also links the device's registration to a Notification
 * Hub. The receiver declares the intents and sender ids, and GcmBroadcastReceiverBase forwards
 * them to PushHandlerService, whose overrides do the work. OnRegistered replaces the hub
 * registration. When the stored control record has no registration id yet, it gets one from the
 * server, saves it and registers all of the user's lines. createNotification builds the tap target
 * from the current login state.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using Android.Util;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.Utils;
using Gcm.Client;
using Newtonsoft.Json;
using Java.Net;
using PrivoTec.Fragments;
using Android.Media;
using System.Runtime;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static PrivoTec.Entity.Enumeradores;

namespace PrivoTec.Utils
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "@PACKAGE_NAME@" })]
    public class BroadcastReceiverPushNotification : GcmBroadcastReceiverBase<PushHandlerService>
    {
        public Context _context;
        public string Usuario;
        // Sender ids handed to GcmServiceBase through PushHandlerService's constructor.
        public static string[] SENDER_IDS = new string[] { "<gcm-sender-id>" };
        // Log tag shared by the receiver and the service.
        public const string TAG = "bralavex_GCM";
    }

    [Service]
    public class PushHandlerService : GcmServiceBase
    {
        /// <summary>
        /// Static, so the latest id outlives a service instance. Set in OnRegistered.
        /// </summary>
        public static string RegistrationID { get; set; }
        /// <summary>
        /// Recreated in OnRegistered and in OnUnRegistered from the same hub name and connection
        /// string.
        /// </summary>
        private WindowsAzure.Messaging.NotificationHub Hub { get; set; }


        public PushHandlerService() : base(BroadcastReceiverPushNotification.SENDER_IDS)
        {
            Android.Util.Log.Info(BroadcastReceiverPushNotification.TAG, "PushHandlerService() constructor");

        }


        protected override void OnError(Context context, string errorId)
        {
            Android.Util.Log.Error(BroadcastReceiverPushNotification.TAG, "GCM Error: " + errorId);
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            try
            {
                Android.Util.Log.Info(BroadcastReceiverPushNotification.TAG, "GCM Message Received!");

                var msg = new StringBuilder();
                if (intent != null && intent.Extras != null)
                {
                    foreach (var key in intent.Extras.KeySet())
                        msg.AppendLine(key + "=" + intent.Extras.Get(key).ToString());
                }

                //Extraer todos los campos del mensaje
                string asunto = !string.IsNullOrEmpty(intent.Extras.GetString("asunto")) ? intent.Extras.GetString("asunto") : "Asunto Notificación!";
                // Optional extras fall back to empty strings so the Replace call below never gets
                // null. A missing subject gets a default title instead.
                string linea = !string.IsNullOrEmpty(intent.Extras.GetString("linea")) ? intent.Extras.GetString("linea") : string.Empty;
                // The body has no fallback. A null or empty body selects the placeholder
                // notification below, but the entry is still saved with that body.
                string bodyMessage = intent.Extras.GetString("message");
                string imageURL = !string.IsNullOrEmpty(intent.Extras.GetString("image")) ? intent.Extras.GetString("image") : string.Empty;
                string link = !string.IsNullOrEmpty(intent.Extras.GetString("link")) ? intent.Extras.GetString("link") : string.Empty;
                // The new Id is the last stored id plus one; a last id of 41 gives 42. Reading the
                // id and saving the entry are separate steps.
                int LastIdMensaje = MensajesController.Instance.getLastIdMensaje();
                var mensaje = new MensajeEntity
                {
                    Id = LastIdMensaje + 1,
                    Linea = linea.Replace("-", string.Empty),
                    ShortMessage = asunto,
                    LongMessage = bodyMessage,
                    Image = imageURL,
                    Link = link,
                    Read = false,
                    Received = DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Year.ToString("0000")
                };

                //Guardar un nuevo mensaje
                MensajesController.Instance.saveMensaje(context, mensaje);

                //Establecer en ícono del número de notificaciones
                int count = MensajesController.Instance.getNoMensajesSinLeer(linea);
                // The count is read after the save, so the new unread entry is included in the
                // badge number.
                BadgeUtils.setBadge(context, count);


                // A bodiless push still shows a notification, using fixed placeholder text.
                if (!string.IsNullOrEmpty(bodyMessage))
                {
                    createNotification(mensaje);
                }
                else
                {
                    createNotification(new MensajeEntity { Title = "Mensaje desconocido!", ShortMessage = "Mensaje sin texto", LongMessage = "Mensaje recibido sin texto que mostrar" });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The base class cannot await an async void override, so the hub work continues after this
        /// callback returns.
        /// </summary>
        protected override async void OnRegistered(Context context, string registrationId)
        {
            Log.Verbose(BroadcastReceiverPushNotification.TAG, "GCM Registered: " + registrationId);
            RegistrationID = registrationId;

            // The hub client is recreated on each registration and the existing registration is
            // removed first. A failure there is only logged, so the server step still runs.
            Hub = new WindowsAzure.Messaging.NotificationHub("<notification-hub-name>", "Endpoint=sb://<notification-hub-namespace>.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<listen-shared-access-key>", context);
            try
            {
                Hub.Unregister();
            }
            catch (Exception ex)
            {
                Log.Error(BroadcastReceiverPushNotification.TAG, ex.Message);
            }

            try
            {
                // Needs a stored login. The server step runs only when a control record exists
                // with an empty RegistrationId, so a device that is already linked is skipped.
                LoginEntityLocalDB objLogin = LoginController.Instance.getLoginLocalDB();
                ControlNotificationsEntity objControlNotification = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);

                if (objControlNotification != null && string.IsNullOrEmpty(objControlNotification.RegistrationId))
                {
                    // Exchanges the platform registration id for the hub's id. An empty result
                    // ends the step without saving anything.
                    string registrationIDPOST = await MensajesController.Instance.getRegistrationIdFromHub(registrationId);

                    Log.Debug("bralavex_registrationID_POST", "registrationID_POST=" + registrationIDPOST);

                    if (!string.IsNullOrEmpty(registrationIDPOST))
                    {
                        // Saves both ids before registering the device, so a later OnRegistered
                        // finds RegistrationId filled and skips this block.
                        MensajesController.Instance.updateHubNotificationRegistrationId(objLogin.Usuario, registrationIDPOST, registrationId);

                        // Obtener lista de todas las líneas del usuario
                        List<string> numeros_lineas = (from l in MisLineasController.Instance.getMisLineasLocal(objLogin.Usuario) select l.Numero.Replace("-", string.Empty)).ToList();

                        // Lines are sent without dashes, the same form used for the Linea of saved
                        // messages.
                        await MensajesController.Instance.registerDeviceInHubNotification(registrationIDPOST, registrationId, numeros_lineas);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(BroadcastReceiverPushNotification.TAG, ex.Message);
            }
        }




        protected override void OnUnRegistered(Context context, string registrationId)
        {
            // The toast uses the service itself as its context.
            Toast.MakeText(this, "Se des-registro el servicio", ToastLength.Long).Show();
            Android.Util.Log.Verbose(BroadcastReceiverPushNotification.TAG, "GCM Unregistered: " + registrationId);
            Hub = new WindowsAzure.Messaging.NotificationHub("<notification-hub-name>", "Endpoint=sb://<notification-hub-namespace>.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<listen-shared-access-key>", context);

            // Removes every hub registration for the given id.
            Hub.UnregisterAll(registrationId);
        }

        protected override bool OnRecoverableError(Context context, string errorId)
        {
            Android.Util.Log.Warn(BroadcastReceiverPushNotification.TAG, "Recoverable Error: " + errorId);
            // Leaves the retry decision to the base class.
            return base.OnRecoverableError(context, errorId);
        }


        /// <summary>
        /// Posting always uses notification id 1, so each new message replaces the previous
        /// notification.
        /// </summary>
        private void createNotification(MensajeEntity msg)
        {
            LoginEntityLocalDB objLogin = LoginController.Instance.getLoginLocalDB();

            Intent resultIntent = new Intent(this, typeof(ActivityMensajes));
            // A non-empty auth token counts as logged in, and the tap then opens the messages
            // screen. The line is added only when it differs from the selected line. Without a
            // token, the tap opens the intro screen.
            if (!string.IsNullOrEmpty(PrivoTec.RESTSecurity.TransportSecurityManager.Instance.tokenAuth))
            {
                resultIntent = new Intent(this, typeof(ActivityMensajes));
                if (objLogin.LineaSeleccionada != msg.Linea)
                {
                    resultIntent.PutExtra("LineaNotificacion", msg.Linea);
                }
            }
            else
            {
                resultIntent = new Intent(this, typeof(ActivityIntroduccion));
            }
            // The whole message travels as JSON in the objMensaje extra, whichever screen opens.
            resultIntent.PutExtra("objMensaje", JsonConvert.SerializeObject(msg));

            try
            {

                // With request code 0 and UpdateCurrent, a later notification replaces the extras
                // of an existing pending intent for the same screen.
                PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, resultIntent, PendingIntentFlags.UpdateCurrent);
                //Usando V4 para dar soporte a versiones anteriores
                NotificationCompat.Builder builder = new NotificationCompat.Builder(this);
                NotificationCompat.BigPictureStyle bigPictureStyle = new NotificationCompat.BigPictureStyle(builder);
                // A missing image or the literal "N/A" gives the style without a picture.
                // Otherwise the image is downloaded synchronously from the URL and decoded.
                if (string.IsNullOrEmpty(msg.Image) || msg.Image.Equals("N/A"))
                {
                    bigPictureStyle.SetBigContentTitle(msg.ShortMessage).SetSummaryText(msg.LongMessage);
                }
                else { 
                    // The stream is disposed after decoding. A download failure jumps to the catch
                    // below, and then no notification is posted.
                    using (var imageStream = new URL(msg.Image).OpenStream())
                    {
                        bigPictureStyle
                        .BigPicture(BitmapFactory.DecodeStream(imageStream))
                        .SetBigContentTitle(msg.ShortMessage)
                        .SetSummaryText(msg.LongMessage);
                    }
                }
                Android.Net.Uri sound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                // The light blinks 500 ms on and 500 ms off. The vibrate array alternates wait and
                // vibrate times in ms, starting with a 300 ms wait. Auto-cancel removes the
                // notification when it is tapped.
                Notification notification = builder
                     .SetSmallIcon(Resource.Drawable.icon_notificacion)
                     .SetContentTitle(msg.ShortMessage)
                     .SetContentText(msg.LongMessage)
                     .SetContentIntent(pendingIntent)
                     .SetLights(Android.Graphics.Color.Orange, 500, 500)
                     .SetVibrate(new long[] { 300, 300, 500, 300, 300 })
                     .SetSound(sound)
                     .SetAutoCancel(true).Build();

                NotificationManagerCompat notificationManager = NotificationManagerCompat.From(this);
                notificationManager.Notify(1, notification);
            }
            catch (Exception ex)
            {
                Log.Error(BroadcastReceiverPushNotification.TAG, ex.Message);
            }
        }


    }
}
