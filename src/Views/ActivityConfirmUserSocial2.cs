/*
 * Runs the second step of the social-network login, where the user types the SMS code sent to
 * their line and the app checks it with the server. ButtonSocial2Continuar_Click copies the typed
 * code into the shared DataRedSocialEntity and sends it. On success it saves the login, lines and
 * notification settings locally, starts background refreshes and the session timer, and picks the
 * next screen from the line type or favorite line. LabelSocial2Info4_Click asks for the code to be
 * resent. The toolbar back arrow and the system back button both return to
 * ActivityConfirmUserSocial1, passing the same entity back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Java.Security;
using Java.Util;
using Android.Support.V7.App;
using Android.Accounts;
using System.Net.Http.Headers;
using System.Text;
using PrivoTec.Entity;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using PrivoTec.Fragments;
using PrivoTec.RESTSecurity;
using PrivoTec.Utils;
using AlertDialog = Android.App.AlertDialog;
using PrivoTec.Manager;
using PrivoTec.Insights;
using PrivoTec.ConstantsConfiguration;
using Android.Support.V7.Content;
using Android.Preferences;
using IDialogInterfaceOnClickListener = Android.Content.IDialogInterfaceOnClickListener;

using Debug = System.Diagnostics.Debug;

namespace PrivoTec.Views
{
    /// <summary>
    /// Locked to portrait, and orientation changes are declared as handled by the activity, so
    /// rotation does not recreate it or lose the entered code and field state.
    /// </summary>
    [Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class ActivityConfirmUserSocial2 : Android.Support.V7.App.ActionBarActivity, View.IOnClickListener
    {
        /// <summary>
        /// Log tag used by most of this activity's Android.Util.Log calls; some calls below use
        /// their own literal tags instead.
        /// </summary>
        private string TAG = "dev_Vista2 RedesSociales";
        Android.Support.V7.Widget.Toolbar mToolbar;
        private ProgressDialog progress;
        private NetworkStatus _networkUtility;
        /// <summary>
        /// Loading dialog shown while a server call is pending. It is dismissed after each await,
        /// before any result dialog, and again in OnResume.
        /// </summary>
        private DialogCargando dialog;
        /// <summary>
        /// Shared controller instances used to read and write the locally stored login and lines.
        /// </summary>
        LoginController loginController = LoginController.Instance;
        MisLineasController misLineasController = MisLineasController.Instance;
        /// <summary>
        /// Social-network data received from the previous step as JSON. Its Linea is shown on
        /// screen and used for resending. It gets CodigoSMS before validation and is serialized
        /// back when navigating.
        /// </summary>
        DataRedSocialEntity objDataRedSocial;
        TextView labelSocial2Title;
        TextView labelSocial2Info1;
        TextView labelSocial2Info2;
        EditText textSocial2Celular;
        TextView labelSocial2Info3;
        TextView labelSocial2Info4;
        TextView buttonSocial2Continuar;
        Typeface fuenteSELNORIARegular;
        Typeface fuenteSemiBold;
        /// <summary>
        /// Last result dialog created by a click handler. Each handler resets it to null before its
        /// call, so it only refers to the dialog of the current attempt.
        /// </summary>
        DialogGeneralCustomButton dialogGeneral;
        DialogGeneralCustomSocialButton dialogGeneralRedes;
        /// <summary>
        /// Notification control record for the logged-in user, read or created during a successful
        /// login.
        /// </summary>
        private ControlNotificationsEntity control;
        /// <summary>
        /// Optional registration data from the intent. It is only forwarded to
        /// ActivityRegistrarUsuario when the server answers SocialNetwork04, and it stays null if
        /// the extra was absent or empty.
        /// </summary>
        DataRedSocialEntity objDataRegistro;

        /// <summary>
        /// Builds the screen, wires the toolbar back arrow to OnClick, applies fonts, and loads the
        /// social-network data, REST token and optional registration data from the intent extras.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LayoutConfirmSocial2);

            // The typeface helper receives this activity as its context before its font properties
            // are read below.
            CustomTypeFace.Contexto = this;

            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(mToolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back_chevron_left_black_24dp);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            // Navigation clicks go to this activity's OnClick, which returns to the first
            // confirmation step.
            mToolbar.SetNavigationOnClickListener(this);


            // Created once here and reused by both click handlers and OnResume.
            dialog = new DialogCargando(this);
            _networkUtility = new NetworkStatus();

            CustomTypeFace.Contexto = this;

            fuenteSELNORIARegular = CustomTypeFace.SourceSansProRegular;
            fuenteSemiBold = CustomTypeFace.SourceSansProSemiBold;

            labelSocial2Title = FindViewById<TextView>(Resource.Id.labelSocial2Title);
            labelSocial2Info1 = FindViewById<TextView>(Resource.Id.labelSocial2Info1);
            labelSocial2Info2 = FindViewById<TextView>(Resource.Id.labelSocial2Info2);
            textSocial2Celular = FindViewById<EditText>(Resource.Id.textSocial2Celular);
            labelSocial2Info3 = FindViewById<TextView>(Resource.Id.labelSocial2Info3);
            labelSocial2Info4 = FindViewById<TextView>(Resource.Id.labelSocial2Info4);
            // The continue control is found as a Button and stored as a TextView. That works
            // because Button derives from TextView.
            buttonSocial2Continuar = FindViewById<Button>(Resource.Id.buttonSocial2Continuar);

            labelSocial2Title.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            labelSocial2Title.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            labelSocial2Info1.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            labelSocial2Info2.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            textSocial2Celular.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            labelSocial2Info3.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            labelSocial2Info4.SetTypeface(fuenteSELNORIARegular, fuenteSELNORIARegular.Style);
            // Only the continue button uses the semi-bold face. Every other label and the input
            // use the regular face.
            buttonSocial2Continuar.SetTypeface(fuenteSemiBold, fuenteSemiBold.Style);

            // The intentRedSocial extra holds the JSON of the data collected in the first step.
            string objDataRedSocialJSON = this.Intent.GetStringExtra(ConstantsConfigurationList.intentRedSocial);

            objDataRedSocial = new DataRedSocialEntity();
            objDataRedSocial = Newtonsoft.Json.JsonConvert.DeserializeObject<DataRedSocialEntity>(this.Intent.GetStringExtra(ConstantsConfigurationList.intentRedSocial));
            // The REST token from the extras is stored in the shared TransportSecurityManager so
            // later controller calls can authenticate.
            TransportSecurityManager.Instance.tokenAuth = this.Intent.GetStringExtra("tokenREST");
            string objDataRegistroJSON = this.Intent.GetStringExtra(ConstantsConfigurationList.intentRegistroRedSocial);
            // Registration data is only deserialized when its extra is non-empty. If the previous
            // screen serialized a null entity, Json.NET wrote the text "null", which deserializes
            // back to null.
            if (!string.IsNullOrEmpty(objDataRegistroJSON))
            {
                objDataRegistro = new DataRedSocialEntity();
                objDataRegistro = Newtonsoft.Json.JsonConvert.DeserializeObject<DataRedSocialEntity>(objDataRegistroJSON);
            }
            // The line is shown with the +57 country prefix. For example, Linea "3105550100" is
            // shown as "+57 3105550100", and a missing entity or line leaves the label empty.
            if (objDataRedSocial != null && !string.IsNullOrEmpty(objDataRedSocial.Linea))
            {
                labelSocial2Info2.Text = "+57 " + objDataRedSocial.Linea;
            }
            else
            {
                labelSocial2Info2.Text = string.Empty;
            }

            labelSocial2Info3.Click += LabelSocial2Info3_Click;

            labelSocial2Info4.Click += LabelSocial2Info4_Click;

            buttonSocial2Continuar.Click += ButtonSocial2Continuar_Click;
        }

        /// <summary>
        /// Sends the typed code and the line to the server. The reply's mensaje then picks the
        /// outcome: SocialNetwork00 logs in and routes to a view, 04 leads to user registration, 05
        /// and 06 show errors, and a missing reply shows a generic service error.
        /// </summary>
        async void ButtonSocial2Continuar_Click(object sender, EventArgs e)
        {
            dialog.Show();
            dialogGeneral = null;
            dialogGeneralRedes = null;
            Intent vista = null;

            if (objDataRedSocial != null)
            {
                // The text typed in textSocial2Celular is sent as the SMS code.
                objDataRedSocial.CodigoSMS = textSocial2Celular.Text;
            }

            Android.Util.Log.Debug(TAG, objDataRedSocial.ToString());

            // Started before the network call, so the elapsed time sent to telemetry covers the
            // validation request plus the local saving that follows.
            System.Diagnostics.Stopwatch timerElapsed = new System.Diagnostics.Stopwatch();
            timerElapsed.Start();
            LoginEntity objAuth = await RedesSocialesController.Instance.validCodigoSMSyLinea(objDataRedSocial);

            // The loading dialog is dismissed right after the await, so every result dialog below
            // appears without it.
            if (dialog.IsVisible())
            {
                dialog.Dismiss();
            }

            // A reply with no mensaje is treated like no reply and falls to the generic error in
            // the final else. A mensaje outside the listed codes shows no dialog at all.
            if (objAuth != null && objAuth.mensaje != null)
            {
                if (objAuth.mensaje.Equals("SocialNetwork00"))
                {
                    // For social login the account's Settings.Id is stored as both user name and
                    // password of the local login record.
                    LoginEntityLocalDB objLogin = null;
                    if (objAuth != null && objAuth.login)
                    {
                        objLogin = new LoginEntityLocalDB();
                        objLogin.Usuario = objAuth.Settings.Id.ToString();
                        objLogin.Password = objAuth.Settings.Id.ToString();

                        // A login with no lines cannot continue. The user gets a dialog carrying a
                        // link and the handler returns before anything is saved locally.
                        if (objAuth != null && (objAuth.Lineas == null || objAuth.Lineas.Count <= 0))
                        {
                            if (dialog != null)
                            {
                                dialog.Dismiss();
                            }
                            
                            // The chooser wraps a VIEW intent for the URL in label_url_mis_lineas,
                            // so the user picks which app opens it. The dialog receives it with
                            // its ACEPTAR button.
                            var url = Android.Net.Uri.Parse(Resources.GetString(Resource.String.label_url_mis_lineas));
                            var intent = new Intent(Intent.ActionView);
                            intent.SetData(url);
                            var chooserIntent = Intent.CreateChooser(intent, "Abrir con");

                            var dialog1General = new DialogGeneralCustomButton(this, GetString(Resource.String.mensaje_error_sin_lineas_asociadas), "ACEPTAR", chooserIntent, false);
                            dialog1General.Show(this.FragmentManager, "dialogNoLogin");
                            return;
                        }

                        // Any line without a number stops the login with an error dialog before
                        // anything is saved. Past this check every line in objAuth.Lineas has a
                        // non-empty Numero.
                        List<MisLineasEntity> lineasVacias = objAuth.Lineas.Where(l => string.IsNullOrEmpty(l.Numero)).ToList();
                        if (lineasVacias != null && lineasVacias.Count > 0)
                        {
                            if (dialog != null)
                            {
                                dialog.Dismiss();
                            }

                            var dialog1General = new DialogGeneralCustomButton(this, GetString(Resource.String.lineas_sin_numero), "ACEPTAR", null, true);
                            dialog1General.Show(this.FragmentManager, "dialogNoLogin");
                            return;
                        }

                        // Each of these threads only posts its call back to the UI thread with
                        // RunOnUiThread. The work itself runs on the UI thread later, and this
                        // handler continues without waiting for it.
                        new Thread(new ThreadStart(delegate
                        {
                            this.RunOnUiThread(() => MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave());
                        })).Start();

                        Android.Util.Log.Debug(TAG, "Cedula=" + objAuth.Usuario);
                        Android.Util.Log.Debug(TAG, "Antes de getTimeSessionExpired()");
                        new Thread(new ThreadStart(delegate
                        {
                            this.RunOnUiThread(() => LoginController.Instance.getTimeSessionExpired());
                        })).Start();

                        Android.Util.Log.Debug(TAG, "Despues de getTimeSessionExpired()");

                        new Thread(new ThreadStart(delegate
                        {
                            Android.Util.Log.Debug("dev_Error", "Antes de consumir No Maximo de Mensaje");
                            this.RunOnUiThread(() => MensajesController.Instance.getMaximoNumMensajesBakEnd());
                        })).Start();

                        Android.Util.Log.Debug("dev_Error", "Instruccion despues de Hilo No Maximo de Mensaje");

                        // The session timer gets this activity as its context before it starts.
                        SessionLoginController.Instance.Contexto = this;
                        SessionLoginController.Instance.startSessionTimer();
                        Android.Util.Log.Debug("dev_Error", "Antes de saveMiCuentaLocal(objAuth.Settings)");
                        // Account settings from the server are saved locally before any line
                        // handling, so they are stored whichever branch follows.
                        ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);
                        Android.Util.Log.Debug("dev_Error", "despues de saveMiCuentaLocal(objAuth.Settings)");
                        objLogin.Rercordar = false;
                        objLogin.Email = objAuth.Settings.Mail;
                        // With exactly one line, that line becomes both favorite and selected
                        // without asking the user. The login record is then saved, followed by the
                        // line list.
                        if (objAuth.Lineas.Count == 1)
                        {
                            objAuth.Lineas[0].Favorita = true;
                            objLogin.LineaFavorita = objAuth.Lineas[0].Numero;
                            objLogin.Email = objAuth.Settings.Mail;
                            if (!string.IsNullOrEmpty(objAuth.Lineas[0].Numero))
                            {
                                objLogin.LineaSeleccionada = objAuth.Lineas[0].Numero;
                            }
                            else
                            {
                                objLogin.LineaSeleccionada = string.Empty;
                            }
                            objAuth.Lineas[0].Usuario = objLogin.Usuario;
                            objAuth.Lineas[0].Seleccionada = true;

                            loginController.getLoginLocalDB();
                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                            // The notification record decides the push setup. With no record, one
                            // is created with notifications on and empty IDs, and the device
                            // registers with GCM. With a record that has a RegistrationId, the
                            // device is registered in the hub again for the user's lines.
                            control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                            if (control == null)
                            {
                                control = new ControlNotificationsEntity()
                                {
                                    Usuario = objLogin.Usuario,
                                    RecibirNotificaciones = true,
                                    RegistrationId = string.Empty,
                                    RegisterIdAPA = string.Empty
                                };

                                MensajesController.Instance.saveControlNotifications(control);

                                ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;

                                // The GCM registration runs after the empty control record has
                                // been saved and UsuarioActual has been set.
                                registrarDispositivoEnHubNotification();
                            }
                            else if (!string.IsNullOrEmpty(control.RegistrationId))
                            {
                                ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;
                                List<MisLineasEntity> lineasUsuario = MisLineasController.Instance.getMisLineasLocal(ConstantsConfigurationList.UsuarioActual);
                                if (lineasUsuario != null && lineasUsuario.Count > 0)
                                {
                                    // Numbers are sent without dashes, and a line with no number
                                    // becomes an empty string. For example, "310-555-0100" becomes
                                    // "3105550100".
                                    List<string> lineas = lineasUsuario.Select(l => !string.IsNullOrEmpty(l.Numero) ? l.Numero.Replace("-", string.Empty) : string.Empty).ToList();
                                    MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lineas);
                                }
                            }

                            // The line type is compared with each TiposLinea member through
                            // GetHashCode(). Prepago opens ActivityMiPrepago without extras,
                            // Postpago and CuentaControl open ActivityMiPlan with vista "0", and
                            // Postpago also passes tipo_menu. Any other type opens MainActivity
                            // with vista "-2".
                            if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Entity.Enumeradores.TiposLinea.Prepago.GetHashCode())
                            {
                                vista = new Intent(this, typeof(ActivityMiPrepago));
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Entity.Enumeradores.TiposLinea.Postpago.GetHashCode())
                            {
                                vista = new Intent(this, typeof(ActivityMiPlan));
                                vista.PutExtra("tipo_menu", objAuth.Lineas[0].IdTipoLinea);
                                vista.PutExtra("vista", "0");
                                vista.PutExtra("spinner", "1");
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Entity.Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                            {
                                vista = new Intent(this, typeof(ActivityMiPlan));
                                vista.PutExtra("vista", "0");
                                vista.PutExtra("spinner", "1");
                            }
                            else
                            {
                                vista = new Intent(this, typeof(MainActivity));
                                vista.PutExtra("vista", "-2");
                                vista.PutExtra("spinner", "0");
                            }

                            // Telemetry is sent as a warning report. Elapsed is formatted as a
                            // TimeSpan, for example 00:00:01.2345678.
                            timerElapsed.Stop();

                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters.Add("key", objLogin.Nombre);
                            parameters.Add("login", objAuth.login.ToString());
                            parameters.Add("message", objAuth.mensaje);
                            parameters.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                            InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", parameters);
                            if (dialog != null)
                            {
                                dialog.Dismiss();
                            }
                        }
                        else if (objAuth.Lineas.Count > 1)
                        {
                            // The lines read here are the ones stored on this device before this
                            // login, because the new server lines are saved only further down.
                            // Their favorite is used to keep the user's earlier choice.
                            List<MisLineasEntity> lineasUsuario = misLineasController.getMisLineasLocal(objLogin.Usuario);
                            if (lineasUsuario != null && lineasUsuario.Count > 0)
                            {
                                MisLineasEntity itemFavorito = lineasUsuario.Where(s => s.Favorita).FirstOrDefault();
                                if (itemFavorito != null)
                                {
                                    // The local favorite may be stored with dashes, so they are
                                    // removed before comparing with the server numbers. For
                                    // example, local "310-555-0100" matches server "3105550100".
                                    MisLineasEntity itemLineaFavorita = objAuth.Lineas.Find(l => l.Numero.Equals(itemFavorito.Numero.Replace("-", string.Empty)));
                                    if (itemLineaFavorita != null)
                                    {
                                        // Only a record that already has a RegistrationId triggers
                                        // registration in the hub again. Here the server's line
                                        // numbers are used, without dashes.
                                        control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                                        if (control != null && !string.IsNullOrEmpty(control.RegistrationId))
                                        {
                                            ConstantsConfigurationList.UsuarioActual = objAuth.Settings.Id.ToString();
                                            List<string> lineas = objAuth.Lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList();
                                            MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lineas);
                                        }

                                        // The login record keeps the favorite number in its
                                        // locally stored form, dashes included.
                                        objLogin.LineaFavorita = itemFavorito.Numero;
                                        objLogin.LineaSeleccionada = itemFavorito.Numero;
                                        objLogin.Email = objAuth.Settings.Mail;
                                        loginController.saveLoginLocalDB(objLogin);

                                        // Select followed by ToList enumerates the list so that
                                        // each lambda runs for its side effect. The lines are
                                        // changed in place and the returned list is discarded. All
                                        // lines get the user and lose their favorite and selected
                                        // flags before the match is marked.
                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        objAuth.Lineas.Select(l => { l.Favorita = false; return l; }).ToList();
                                        objAuth.Lineas.Select(l => { l.Seleccionada = false; return l; }).ToList();
                                        // The same number matched by Find above, so this lookup
                                        // finds the line and marks it favorite and then selected.
                                        objAuth.Lineas.Where(s => s.Numero == itemFavorito.Numero.Replace("-", string.Empty)).FirstOrDefault().Favorita = true;
                                        objAuth.Lineas.Where(s => s.Numero == itemFavorito.Numero.Replace("-", string.Empty)).FirstOrDefault().Seleccionada = true;
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        // Routing uses the line type stored locally for the
                                        // favorite, not the server's copy. The recognized types
                                        // pass vista "-1" and spinner "1".
                                        if (Convert.ToInt32(itemFavorito.IdTipoLinea) == Entity.Enumeradores.TiposLinea.Prepago.GetHashCode())
                                        {
                                            vista = new Intent(this, typeof(ActivityMiPrepago));
                                            vista.PutExtra("vista", "-1");
                                            vista.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(itemFavorito.IdTipoLinea) == Entity.Enumeradores.TiposLinea.Postpago.GetHashCode())
                                        {
                                            vista = new Intent(this, typeof(ActivityMiPlan));
                                            vista.PutExtra("vista", "-1");
                                            vista.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(itemFavorito.IdTipoLinea) == Entity.Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                                        {
                                            vista = new Intent(this, typeof(ActivityMiPlan));
                                            vista.PutExtra("vista", "-1");
                                            vista.PutExtra("spinner", "1");
                                        }
                                        else
                                        {
                                            vista = new Intent(this, typeof(MainActivity));
                                            vista.PutExtra("vista", "-2");
                                            vista.PutExtra("spinner", "0");
                                        }
                                        if (dialog != null)
                                        {
                                            dialog.Dismiss();
                                        }

                                        timerElapsed.Stop();

                                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                                        parameters.Add("key", objLogin.Nombre);
                                        parameters.Add("login", objAuth.login.ToString());
                                        parameters.Add("message", objAuth.mensaje);
                                        parameters.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                                        InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", parameters);
                                    }
                                    else
                                    {
                                        // The earlier favorite is no longer among the server's
                                        // lines, so no favorite is kept. The user is sent to
                                        // ActivityMiCuenta2 with escojer_linea "1" to choose a
                                        // line.
                                        objLogin.LineaFavorita = string.Empty;
                                        objLogin.LineaSeleccionada = string.Empty;
                                        loginController.saveLoginLocalDB(objLogin);

                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        vista = new Intent(this, typeof(ActivityMiCuenta2));
                                        vista.PutExtra("escojer_linea", "1");
                                        vista.PutExtra("spinner", "0");

                                        if (dialog != null)
                                        {
                                            dialog.Dismiss();
                                        }

                                        timerElapsed.Stop();

                                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                                        parameters.Add("key", objLogin.Nombre);
                                        parameters.Add("login", objAuth.login.ToString());
                                        parameters.Add("message", objAuth.mensaje);
                                        parameters.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                                        InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", parameters);
                                    }
                                }
                                else
                                {
                                    // With no local favorite, the server lines are saved unflagged
                                    // and the user chooses a line in ActivityMiCuenta2, as in the
                                    // no-match case.
                                    objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                    misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                    objLogin.LineaFavorita = string.Empty;
                                    objLogin.LineaSeleccionada = string.Empty;
                                    loginController.saveLoginLocalDB(objLogin);

                                    vista = new Intent(this, typeof(ActivityMiCuenta2));
                                    vista.PutExtra("escojer_linea", "1");
                                    vista.PutExtra("spinner", "0");

                                    if (dialog != null)
                                    {
                                        dialog.Dismiss();
                                    }

                                    timerElapsed.Stop();

                                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                                    parameters.Add("key", objLogin.Nombre);
                                    parameters.Add("login", objAuth.login.ToString());
                                    parameters.Add("message", objAuth.mensaje);
                                    parameters.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                                    InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", parameters);
                                }
                            }
                            else
                            {
                                // With no lines stored on this device, for example a first login
                                // here, the result is the same: the lines are saved without
                                // favorite and the user chooses one.
                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                objLogin.LineaFavorita = string.Empty;
                                objLogin.LineaSeleccionada = string.Empty;
                                loginController.saveLoginLocalDB(objLogin);

                                vista = new Intent(this, typeof(ActivityMiCuenta2));
                                vista.PutExtra("escojer_linea", "1");
                                vista.PutExtra("spinner", "0");

                                if (dialog != null)
                                {
                                    dialog.Dismiss();
                                }

                                timerElapsed.Stop();

                                Dictionary<string, string> parameters = new Dictionary<string, string>();
                                parameters.Add("key", objLogin.Nombre);
                                parameters.Add("login", objAuth.login.ToString());
                                parameters.Add("message", objAuth.mensaje);
                                parameters.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                                InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", parameters);
                            }
                        }
                        else
                        {
                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.limpiarDatosMisLineasLocal(objLogin.Usuario);
                            vista = new Intent(this, typeof(MainActivity));
                            vista.PutExtra("vista", "-2");
                            vista.PutExtra("spinner", "0");

                            if (dialog != null)
                            {
                                dialog.Dismiss();
                            }

                            timerElapsed.Stop();

                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters.Add("key", objLogin.Nombre);
                            parameters.Add("login", objAuth.login.ToString());
                            parameters.Add("message", objAuth.mensaje);
                            parameters.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                            InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", parameters);
                        }
                    }
                    else
                    {
                        // The server answered SocialNetwork00 but without login, so an error
                        // dialog is shown and the notifications dialog is not.
                        if (dialog != null)
                        {
                            dialog.Dismiss();
                        }

                        // The checks run in this order: a missing reply, no internet connection,
                        // then specific authentication codes, and finally a generic service error.
                        // Only the first one returns inside the chain, but the return after the
                        // chain ends the handler in every case.
                        if (objAuth == null)
                        {
                            var dialog1General = new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true);
                            dialog1General.Show(this.FragmentManager, "dialogLogin");
                            return;
                        }
                        else if (!_networkUtility.existeConexionInternet(this))
                        {
                            var dialog1General = new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true);
                            dialog1General.Show(this.FragmentManager, "dialog_sinInternet");
                        }
                        else if (objAuth != null && objAuth.mensaje.Equals("Authentication01"))
                        {
                            // Messages for these two codes are literal texts, not string
                            // resources.
                            var dialog1General = new DialogGeneralCustomButton(this, "Oops, verifica los datos ingresados.Tu usuario o contraseña son incorrectos", "CONTINUAR", null, true);
                            dialog1General.Show(this.FragmentManager, "dialogLogin");
                        }
                        else if (objAuth != null && objAuth.mensaje.Equals("AEuthentication03"))
                        {
                            var dialog1General = new DialogGeneralCustomButton(this, "En estos momentos no estamos disponibles.", "CONTINUAR", null, true);
                            dialog1General.Show(this.FragmentManager, "dialogLogin");
                        }
                        else
                        {
                            var dialog1General = new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true);
                            dialog1General.Show(this.FragmentManager, "dialogLogin");
                        }
                        return;
                    }

                    // Every path of SocialNetwork00 that logs in and does not return ends here. The
                    // notifications dialog carries vista, which opens the chosen view.
                    dialogGeneralRedes = new DialogGeneralCustomSocialButton(this, GetString(Resource.String.mensaje_notificaciones_active), "CONTINUAR", vista, true);
                    dialogGeneralRedes.Show(this.FragmentManager, "validRedSocial");
                } // if SocialNetwork00
                else if (objAuth.mensaje.Equals("SocialNetwork04"))
                {
                    // SocialNetwork04 leads to user registration. Both the social data, now
                    // including the typed code, and the registration data, which may be null, go
                    // along as JSON. The dialog receives the intent with its CONTINUAR button.
                    vista = new Intent(this, typeof(ActivityRegistrarUsuario));

                    vista.PutExtra(ConstantsConfigurationList.intentRedSocial, Newtonsoft.Json.JsonConvert.SerializeObject(objDataRedSocial));
                    vista.PutExtra(ConstantsConfigurationList.intentRegistroRedSocial, Newtonsoft.Json.JsonConvert.SerializeObject(objDataRegistro));

                    dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.mensaje_asociar_linea), "CONTINUAR", vista, true);
                    dialogGeneral.Show(this.FragmentManager, "validRedSocial");
                } // if SocialNetwork04
                else if (objAuth.mensaje.Equals("SocialNetwork05"))
                {
                    // SocialNetwork05 only shows a message and the user stays on this screen.
                    dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.mensaje_noexiste_relacion), "CONTINUAR", null, true);
                    dialogGeneral.Show(this.FragmentManager, "validRedSocial");
                } // if SocialNetwork05
                else if (objAuth.mensaje.Equals("SocialNetwork06"))
                {
                    // SocialNetwork06 shows the wrong-code message, so the user can correct the
                    // input and press continue again.
                    dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.msg_red_social_codigo_incorrecto), "ACEPTAR", null, true);
                    dialogGeneral.Show(this.FragmentManager, "validRedSocial");
                } // if SocialNetwork06
            }
            else
            {
                // Reached when the server reply or its mensaje is missing.
                dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true);
                dialogGeneral.Show(this.FragmentManager, "validRedSocial");
            }


        }

        /// <summary>
        /// Asks the server to send the SMS code again to the line from the first step.
        /// SocialNetwork01, 02 and 03 each show their message. A reply with another code shows
        /// nothing, and a missing reply or code shows the generic service error.
        /// </summary>
        async void LabelSocial2Info4_Click(object sender, EventArgs e)
        {
            dialog.Show();
            dialogGeneral = null;
            // The request only needs the line number. Nothing typed on this screen is sent.
            MensajesAppEntity objMensaje = await RedesSocialesController.Instance.enviarCodigoPorSMSNuevamente(objDataRedSocial.Linea);

            if (dialog != null)
            {
                dialog.Dismiss();
            }

            if (objMensaje != null && objMensaje.Codigo != null)
            {
                if (objMensaje.Codigo.Equals("SocialNetwork01"))
                {
                    dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.mensaje_codigo_reenviado), "CONTINUAR", null, true);
                    dialogGeneral.Show(this.FragmentManager, "validRedSocial");
                }
                else if (objMensaje.Codigo.Equals("SocialNetwork02"))
                {
                    dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.msg_red_social_exceso_codigo), "CONTINUAR", null, true);
                    dialogGeneral.Show(this.FragmentManager, "validRedSocial");
                }
                else if (objMensaje.Codigo.Equals("SocialNetwork03"))
                {
                    dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.msg_codigo_cambio_linea), "ACEPTAR", null, true);
                    dialogGeneral.Show(this.FragmentManager, "validRedSocial");
                }
            }
            else
            {
                dialogGeneral = new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true);
                dialogGeneral.Show(this.FragmentManager, "validRedSocial");
            }
        }

        void LabelSocial2Info3_Click(object sender, EventArgs e)
        {
        }

        #region Implementación botón Atras ActionBar

        /// <summary>
        /// Toolbar back arrow. It opens the first confirmation step with the current social data
        /// serialized, including any code already copied into it, and finishes this activity so it
        /// does not stay on the back stack.
        /// </summary>
        public void OnClick(View v)
        {
            Intent i = new Intent(this, typeof(ActivityConfirmUserSocial1));
            i.PutExtra(ConstantsConfigurationList.intentRedSocial, Newtonsoft.Json.JsonConvert.SerializeObject(objDataRedSocial));
            StartActivity(i);
            Finish();
        }

        #endregion

        /// <summary>
        /// Dismisses the loading dialog whenever the activity returns to the foreground, for
        /// example after an app opened from a dialog link is closed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Android.Util.Log.Debug("dev_OnResume", "OnResume_ActivityConfirmUserSocial2");
            if (dialog != null)
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// Registers this device with GCM. It checks that the device and manifest support GCM, then
        /// calls Register with the sender ID array. Register starts the registration but returns no
        /// registration ID to this method.
        /// </summary>
        private void registrarDispositivoEnHubNotification()
        {
            var pushNotification = new BroadcastReceiverPushNotification();
            // The receiver instance gets this activity as its context before registration starts.
            pushNotification._context = this;

            Gcm.Client.GcmClient.CheckDevice(this);
            Gcm.Client.GcmClient.CheckManifest(this);

            Android.Util.Log.Info("dev_", "Registering...");
            Gcm.Client.GcmClient.Register(this, new string[] { "YOUR_GCM_SENDER_ID" });
        }

        /// <summary>
        /// Overrides the system back button without calling the base method. Like the toolbar
        /// arrow, it reopens the first step with the serialized social data and finishes this
        /// activity.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent i = new Intent(this, typeof(ActivityConfirmUserSocial1));
            i.PutExtra(ConstantsConfigurationList.intentRedSocial, Newtonsoft.Json.JsonConvert.SerializeObject(objDataRedSocial));
            StartActivity(i);
            Finish();
        }
    }
}
