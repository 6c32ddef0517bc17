/*
 * Drives the sign-in screen. It restores remembered credentials, checks a typed user and password
 * through LoginController, and offers Google, Twitter and Facebook sign-in. Each social button
 * first asks SMSAuthManager whether the device already has an answer for that network. A null
 * answer starts the network's authorization flow, whose token goes to ActivitySMSAuth; otherwise
 * the returned client is routed at once. Every successful path then refreshes data in the
 * background, starts the session timer, saves the account, login record and lines locally, syncs
 * push registration, and picks the next activity. That choice depends on the number of lines and
 * the line type.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Auth;
using PrivoTec.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Plus;
using Android.Graphics.Drawables;
using Android.Gms.Plus.Model.People;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;
using GooglePlayService = Android.Gms.Common;
using Newtonsoft.Json;
using PrivoTec.Insights;
using System.Diagnostics;
using Gcm.Client;
using Android.Provider;
using Android.Preferences;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using Android.Content.PM;
using Android.Support.V7.Widget;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Webkit;

namespace PrivoTec
{
    /// <summary>
    /// Portrait only. Because Orientation is listed in ConfigurationChanges, Android does not
    /// recreate the activity for an orientation change, so the fields and the shared dialog survive
    /// it. StateAlwaysHidden keeps the soft keyboard closed when the screen opens, even though the
    /// user field is editable.
    /// </summary>
    [Activity(Theme = "@style/ThemeSELNORIA", MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.StateAlwaysHidden)]
    public class ActivityAutenticacion : Android.Support.V7.App.ActionBarActivity, View.IOnClickListener,
        GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, IFacebookCallback,
        GraphRequest.IGraphJSONObjectCallback
    {
        Android.Support.V7.Widget.Toolbar mToolbar;
        ImageView imageVerPassword;
        EditText textCedulaAuth;
        EditText textContrasenaAuth;
        Button buttonIngresarAuth;
        AssetManager assets;
        ImageView imgHeader;
        TextView labelIngresConTusDatos;
        TextView labelCedulaAuth;
        TextView labelContrasenaAuth;
        AppCompatRadioButton radioRecordarme;
        TextView labelOlvideContrasena;
        TextView labelRegistrarme;
        LinearLayout layFilaCedula;
        LinearLayout layFilaPassword;
        /// <summary>
        /// Tracks the "remember me" choice and is the value pushed into radioRecordarme.Checked. A
        /// RadioButton stays checked when tapped again, so radioRecordarme_Click flips this flag
        /// and writes it back to give toggle behaviour. OnCreate seeds it from the stored login
        /// record.
        /// </summary>
        private bool recordar_user;
        MiCuentaEntity objMiCuenta;
        /// <summary>
        /// The three controllers are taken from their Instance properties, so this activity shares
        /// their state with every other screen that uses the same instances.
        /// </summary>
        LoginController loginController = LoginController.Instance;
        MisLineasController misLineasController = MisLineasController.Instance;
        TipoDocumentoController tipoDocumentoController = TipoDocumentoController.Instance;
        private List<MenuNavegacionEntity> _ListItemsMenu;
        /// <summary>
        /// Consulted only after something has failed, to tell a device with no connection apart
        /// from a rejected login or a cancelled Google resolution.
        /// </summary>
        NetworkStatus _networkUtility;
        private Typeface fontBold;
        private Typeface fontRegular;
        private Typeface fontLight;
        private Typeface fontSemiBold;
        /// <summary>
        /// Notification control record of the user being signed in. Each success path reloads it,
        /// or creates and saves a new one, before deciding whether to register with GCM or
        /// re-register the hub with the user's line numbers.
        /// </summary>
        private ControlNotificationsEntity control;
        /// <summary>
        /// Shared loading dialog. OnCreate creates it and each social button handler replaces it,
        /// so buttonIngresarAuth_Click, validDatosRedSocialGoogle, OnActivityResult, OnCompleted
        /// and OnPause act on whichever instance was created last.
        /// </summary>
        private DialogCargando dialog;
        private string TAG = "authlog_lOGIN";
        private TextView labelRedesSociales2;
        private ImageView btnSocialFacebook;
        private ImageView btnSocialTwitter;
        private ImageView btnSocialGoogle;
        /// <summary>
        /// Result of the last credential or Google-profile validation. buttonIngresarAuth_Click and
        /// validDatosRedSocialGoogle assign it, and validInfoDataUsuarioParaLogin reads it. The
        /// social click handlers declare a local objAuth that shadows this field, so their results
        /// never reach it.
        /// </summary>
        private LoginEntity objAuth;
        /// <summary>
        /// Google profile data built in validDatosRedSocialGoogle. It is serialized to JSON and
        /// handed to ActivityConfirmUserSocial1 when the server answers SocialNetwork07.
        /// </summary>
        private DataRedSocialEntity objDataRedSocial;
        private TextView roundedRightPass;
        /// <summary>
        /// Facebook SDK login button. It stays hidden, and OnCompleted clicks it programmatically
        /// when the Graph request returns no JSON.
        /// </summary>
        private Xamarin.Facebook.Login.Widget.LoginButton buttonFace;
        /// <summary>
        /// Receives every activity result through OnActivityResult and forwards it to the Facebook
        /// SDK, which then calls OnSuccess, OnError or OnCancel on this activity.
        /// </summary>
        private ICallbackManager mCallBackManager;
        private TextView labelVersion;
        private SignInButton mGoogleSignIn;
        /// <summary>
        /// A non-null value shows that initBuilderLoginGoogle has run. ResolveSignInError checks it
        /// before reading the Google profile from the shared client.
        /// </summary>
        private GoogleApiClient.Builder builder;
        /// <summary>
        /// The last failure delivered to OnConnectionFailed. ResolveSignInError uses its Resolution
        /// intent sender to launch the Google resolution screen.
        /// </summary>
        private ConnectionResult mConnectionResult;
        /// <summary>
        /// Set while a Google resolution screen launched with request code 0 is open, so
        /// OnConnectionFailed ignores further failures until OnActivityResult (or a
        /// SendIntentException) clears it. Without it, every retry failure would launch another
        /// resolution screen.
        /// </summary>
        private bool mIntentInProgress;
        /// <summary>
        /// Cleared when the Google client connects and when the resolution screen comes back
        /// cancelled.
        /// </summary>
        private bool mSignInClicked;
        private bool mInfoPopulated;
        private bool mostrar = true;

        /// <summary>
        /// Inflates the layout, wires the toolbar, fonts and click handlers, fills the credential
        /// fields from the stored login, seeds document types and builds the Google client. The
        /// order matters: the Facebook SDK must be ready before the layout with its LoginButton is
        /// inflated, and the Google client must exist before any Google callback or
        /// OnActivityResult reads ConstantsConfigurationList.mGoogleApiClient.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // SdkInitialize runs before SetContentView because the layout contains the Facebook
            // LoginButton, which needs the SDK ready when it is inflated.
            FacebookSdk.SdkInitialize(this.ApplicationContext);
            SetContentView(Resource.Layout.LayoutLoginPreliminar);

            buttonFace = FindViewById<Xamarin.Facebook.Login.Widget.LoginButton>(Resource.Id.logButtonFace);
            // The button asks for public_profile and email, so the Graph request in OnSuccess can
            // read the email field.
            buttonFace.SetReadPermissions(new List<string>() { "public_profile", "email" });
            buttonFace.Visibility = ViewStates.Gone;
            mCallBackManager = CallbackManagerFactory.Create();
            // Registering with mCallBackManager makes this activity the receiver of the button's
            // login results. This works only because OnActivityResult forwards every result to the
            // same manager.
            buttonFace.RegisterCallback(mCallBackManager, this);

            //Initialize Insights    
            Xamarin.Insights.Initialize(ConstantsConfigurationList.KeyInsights, this, false);

            //Configuracion de la barra del ActionBar
            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            // The toolbar becomes the support action bar, showing an up arrow and no title.
            // SetNavigationOnClickListener(this) sends taps on that arrow to OnClick, which closes
            // the task and returns to ActivityIntroduccion.
            SetSupportActionBar(mToolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.s_left_arrow);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            mToolbar.SetNavigationOnClickListener(this);
            // Initial loading dialog, used by buttonIngresarAuth_Click unless a social button has
            // replaced it first.
            dialog = new DialogCargando(this);
            assets = Assets;
            //Fonts and TypeFace
            CustomTypeFace.Contexto = this;
            // The four typefaces are read after CustomTypeFace.Contexto is assigned; keep that
            // order when moving these lines.
            fontBold = CustomTypeFace.SourceSansProBold;
            fontRegular = CustomTypeFace.SourceSansProRegular;
            fontLight = CustomTypeFace.SourceSansProLight;
            fontSemiBold = CustomTypeFace.SourceSansProSemiBold;
            //Referencias the objects view
            imageVerPassword = (ImageView)FindViewById(Resource.Id.imgVerPassword);
            textCedulaAuth = (EditText)FindViewById(Resource.Id.textCedulaAuth);
            textContrasenaAuth = (EditText)FindViewById(Resource.Id.textContraseñaAuth);
            radioRecordarme = (AppCompatRadioButton)FindViewById(Resource.Id.radioRecordarme);
            buttonIngresarAuth = (Button)FindViewById(Resource.Id.buttonIngresarAuth);
            imgHeader = FindViewById<ImageView>(Resource.Id.imgHeader);
            labelIngresConTusDatos = (TextView)FindViewById(Resource.Id.labelIngresaConTusDatos);
            labelCedulaAuth = (TextView)FindViewById(Resource.Id.labelCedulaAuth);
            labelContrasenaAuth = (TextView)FindViewById(Resource.Id.labelContrasenaAuth);
            labelOlvideContrasena = (TextView)FindViewById(Resource.Id.labelOlvidatuContraseña);
            labelRegistrarme = (TextView)FindViewById(Resource.Id.labelRegistrarme);
            layFilaCedula = (LinearLayout)FindViewById(Resource.Id.layFilaCedula);
            layFilaPassword = (LinearLayout)FindViewById(Resource.Id.layFilaPassword);
            labelRedesSociales2 = FindViewById<TextView>(Resource.Id.labelRedesSociales2);
            roundedRightPass = FindViewById<TextView>(Resource.Id.roundedRightPass);
            labelVersion = FindViewById<TextView>(Resource.Id.labelVersion);
            btnSocialFacebook = FindViewById<ImageView>(Resource.Id.btnSocialFacebook);
            btnSocialTwitter = FindViewById<ImageView>(Resource.Id.btnSocialTwitter);
            btnSocialGoogle = FindViewById<ImageView>(Resource.Id.btnSocialGoogle);
            _networkUtility = new NetworkStatus();
            //Configuration TypeFace
            labelIngresConTusDatos.SetTypeface(fontBold, fontBold.Style);
            // Each SetTypeface call passes the font's own Style, so the typeface is applied as
            // loaded and not re-styled toward bold or italic.
            labelCedulaAuth.SetTypeface(fontRegular, fontRegular.Style);
            labelContrasenaAuth.SetTypeface(fontRegular, fontRegular.Style);
            textContrasenaAuth.SetTypeface(fontLight, fontLight.Style);
            textCedulaAuth.SetTypeface(fontLight, fontLight.Style);
            radioRecordarme.SetTypeface(fontRegular, fontRegular.Style);
            buttonIngresarAuth.SetTypeface(fontSemiBold, fontSemiBold.Style);
            labelOlvideContrasena.SetTypeface(fontRegular, fontRegular.Style);
            labelRegistrarme.SetTypeface(fontRegular, fontRegular.Style);
            labelRedesSociales2.SetTypeface(fontBold, fontBold.Style);
            labelVersion.SetTypeface(fontRegular, fontRegular.Style);
            // Is needed in this way because SupportButtonTintList is API 21
            radioRecordarme.SupportButtonTintList = Resources.GetColorStateList(Resource.Color.selnoria_azul_button);

            // Handlers are attached after the views are found and styled. Each one lives until the
            // activity is destroyed, since none is ever removed.
            imageVerPassword.Click += imageVerPassword_Click;
            buttonIngresarAuth.Click += buttonIngresarAuth_Click;
            radioRecordarme.Click += radioRecordarme_Click;
            labelOlvideContrasena.Click += labelOlvideContrasena_Click;
            labelRegistrarme.Click += labelRegistrarme_Click;
            roundedRightPass.Click += RoundedRightPass_Click;

            // Shows the installed package's VersionName after the fixed prefix, read through
            // PackageManager with no extra flags.
            labelVersion.Text = "Versión " + PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            // Remembered credentials are restored only when a stored record exists and its
            // Rercordar flag is true. In every other case both fields are cleared and the flag is
            // false, so the radio button never shows a remembered state without data behind it.
            LoginEntityLocalDB localUser = loginController.getLoginLocalDB();

            if (localUser != null && localUser.Rercordar)
            {
                textCedulaAuth.SetText(localUser.Usuario, TextView.BufferType.Normal);
                // The password is written back into the field as stored by saveLoginLocalDB, which
                // buttonIngresarAuth_Click calls with the typed password.
                textContrasenaAuth.SetText(localUser.Password, TextView.BufferType.Normal);
                recordar_user = true;
            }
            else
            {
                textCedulaAuth.SetText(string.Empty, TextView.BufferType.Normal);
                textContrasenaAuth.SetText(string.Empty, TextView.BufferType.Normal);
                recordar_user = false;
            }
            radioRecordarme.Checked = recordar_user;
            // Seeds two document types, Id 1 "CC" and Id 2 "CE", through saveTipoDocumento every
            // time the activity is created.
            List<TipoDocumentoEntity> Ltipodocumento = new List<TipoDocumentoEntity>();
            Ltipodocumento.Add(new TipoDocumentoEntity() { Id = 1, Descripcion = "CC" });
            Ltipodocumento.Add(new TipoDocumentoEntity() { Id = 2, Descripcion = "CE" });
            tipoDocumentoController.saveTipoDocumento(Ltipodocumento);
            btnSocialFacebook.Click += BtnSocialFacebook_Click;
            btnSocialTwitter.Click += BtnSocialTwitter_Click;
            btnSocialGoogle.Click += BtnSocialGoogle_Click;
            // A SignInButton is constructed in code and kept hidden; Google sign-in actually
            // starts from btnSocialGoogle.
            mGoogleSignIn = new SignInButton(this);
            mGoogleSignIn.Visibility = ViewStates.Gone;
            // Builds the shared Google client now, so the connection callbacks and
            // OnActivityResult always find ConstantsConfigurationList.mGoogleApiClient set. The
            // client is built but not connected here.
            initBuilderLoginGoogle();
        }

        /// <summary>
        /// The rounded label beside the password row only moves keyboard focus to the user field.
        /// </summary>
        private void RoundedRightPass_Click(object sender, EventArgs e)
        {
            textCedulaAuth.RequestFocus();
        }

        /// <summary>
        /// Google sign-in. The request reports the device id with redSocial "Google" to
        /// SMSAuthManager.IsAvailable. A null response replaces the screen with a WebView showing
        /// Google's authorization page, and GooglePlusWebClient then exchanges the returned code. A
        /// non-null response carries a client that is routed at once with the same line rules as
        /// buttonIngresarAuth_Click, but with no remembered credentials, no analytics event and no
        /// server message.
        /// </summary>
        private async void BtnSocialGoogle_Click(object sender, EventArgs e)
        {
            // A new dialog replaces the shared field, so OnPause and later handlers dismiss this
            // instance and not the one created in OnCreate.
            dialog = new DialogCargando(this);
            dialog.Show();

            String deviceId = "";
            String sim = "";
            // GetInfoPhone fills both strings by reference. If reading the telephony service
            // throws, both become "NOT FOUND" and the request still goes out.
            GetInfoPhone(ref deviceId, ref sim);

            AvailableTokenRequest requestIsAuth = new AvailableTokenRequest();
            requestIsAuth.deviceId = deviceId;
            requestIsAuth.redSocial = "Google";

            // In a Xamarin.Android activity the continuation after await resumes on the UI thread,
            // so the dialogs and views touched below are safe to use without RunOnUiThread.
            AvailableTokenResponse responseIsAuth = await SMSAuthManager.Instance.IsAvailable(requestIsAuth);

            if (dialog != null)
            {
                dialog.Dismiss();
            }

            // A null response is the only case that starts interactive Google sign-in; any object,
            // even one whose login flag is false, takes the else branch.
            if (responseIsAuth == null)
            {
                var webView = new WebView(this);
                webView.Settings.UserAgentString = "Android";
                // JavaScript is enabled for Google's sign-in page, and wide viewport with overview
                // mode scale the page to the screen width.
                webView.Settings.JavaScriptEnabled = true;
                webView.Settings.UseWideViewPort = true;
                webView.Settings.LoadWithOverviewMode = true;

                webView.LoadUrl("https://accounts.google.com/o/oauth2/v2/auth?scope=email%20profile&state=%2Fprofile&redirect_uri=https://selfcare.example/ingreso/GoogleLoginCallback&response_type=code&client_id=YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com");
                webView.SetWebViewClient(new GooglePlusWebClient(this));
                // The WebView becomes the whole content view, so the login layout is gone until
                // GooglePlusWebClient starts ActivitySMSAuth. The fields found in OnCreate still
                // reference views that are no longer shown.
                SetContentView(webView);
            }
            else
            {
                // A second dialog covers the local routing work; the shared one was already
                // dismissed after the availability call.
                DialogCargando dialogConsumingSGA = new DialogCargando(this);
                dialogConsumingSGA.Show();
                try
                {
                    LoginEntityLocalDB objLogin = new LoginEntityLocalDB();
                    LoginEntity objAuth = responseIsAuth.cliente;
                    // The user id comes from cliente.Settings.Id. If cliente or Settings is null
                    // this line throws, and the outer catch shows the exception message with a
                    // CONTINUAR button.
                    objLogin.Usuario = responseIsAuth.cliente.Settings.Id;

                    // Only a client with login true is routed. Any other value reaches the else
                    // branch, which throws respuesta.Message so the catch shows the server's text.
                    if ((objAuth != null && objAuth.login))
                    {
                        Intent actividadIntento;

                        // The inner try guards only the two pre-checks. An exception there is
                        // written to the console and routing continues with the lists as they are.
                        try
                        {
                            // A client with no lines is not signed in. The loading dialog closes
                            // and a chooser intent for the URL in selnoria_asesores_url is built.
                            // That intent is given to a DialogGeneralCustomButton showing
                            // mensajeUsuarioNoLogin, and the method returns before any session
                            // work.
                            if (objAuth != null && (objAuth.Lineas == null || objAuth.Lineas.Count <= 0))
                            {
                                if (dialogConsumingSGA.IsVisible())
                                {
                                    dialogConsumingSGA.Dismiss();
                                }
                                Android.Net.Uri uri = Android.Net.Uri.Parse(GetString(Resource.String.selnoria_asesores_url).ToString());
                                Intent intent = new Intent(Intent.ActionView);
                                intent.SetData(uri);
                                Intent chooser = Intent.CreateChooser(intent, "Abrir con");

                                var dialogLoginFalse = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeUsuarioNoLogin), "ACEPTAR", chooser, false);
                                dialogLoginFalse.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }

                            // Any line with a null or empty Numero blocks sign-in. For example,
                            // Lineas holding numbers "1234" and "" gives a list of one, so
                            // mensajeLineaSinNumero is shown and nothing is saved.
                            List<MisLineasEntity> lineasSinNumero = objAuth.Lineas.Where(l => string.IsNullOrEmpty(l.Numero)).ToList();
                            if (lineasSinNumero != null && lineasSinNumero.Count > 0)
                            {
                                if (dialogConsumingSGA != null)
                                {
                                    dialogConsumingSGA.Dismiss();
                                }
                                DialogGeneralCustomButton dialogLineSinNumero = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeLineaSinNumero), "ACEPTAR", null, true);
                                dialogLineSinNumero.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }
                        }
                        catch (Exception eu)
                        {
                            Console.WriteLine(eu.ToString());
                        }

                        // Each of the three threads only posts its work back with RunOnUiThread,
                        // so the controller calls run on the UI thread. They run after this
                        // handler finishes its current synchronous run, and their order depends on
                        // when each thread posts.
                        new Thread(new ThreadStart(() =>
                        {
                            RunOnUiThread(() =>
                            {
                                MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave();
                            });
                        })).Start();

                        new Thread(new ThreadStart(() =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                LoginController.Instance.getTimeSessionExpired();
                            });
                        })).Start();

                        new Thread(new ThreadStart(() =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                MensajesController.Instance.getMaximoNumMensajesBakEnd();
                            });
                        })).Start();

                        // The session timer gets this activity as its context and starts before
                        // navigation. Account settings are saved locally, and Rercordar is forced
                        // false, so a social login never fills the credential fields on the next
                        // launch.
                        SessionLoginController.Instance.Contexto = this;
                        SessionLoginController.Instance.startSessionTimer();
                        ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);
                        objLogin.Rercordar = false;

                        // Single-line account: that line is marked favourite and selected, stamped
                        // with the user id, and its number becomes both LineaFavorita and
                        // LineaSeleccionada. The login record and the line list are then saved for
                        // this user.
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
                            // Reads the stored login record before saveLoginLocalDB overwrites it
                            // on the next line.
                            LoginEntityLocalDB objLoginAnterior = loginController.getLoginLocalDB();

                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                            // With no stored control record, a new one is saved with notifications
                            // on and empty ids, the current user is published, and GCM
                            // registration starts. With a record that has a RegistrationId, the
                            // hub is re-registered with every local line number stripped of
                            // dashes, for example "12-34" becomes "1234". A record with an empty
                            // RegistrationId triggers neither.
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
                                registrarDispositivoEnHubNotification();
                            }
                            else if (!string.IsNullOrEmpty(control.RegistrationId))
                            {
                                ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;
                                List<MisLineasEntity> lLineas = MisLineasController.Instance.getMisLineasLocal(ConstantsConfigurationList.UsuarioActual);
                                if (lLineas != null && lLineas.Count > 0)
                                {
                                    List<string> lNumeroAsociados = lLineas.Select(l => !string.IsNullOrEmpty(l.Numero) ? l.Numero.Replace("-", string.Empty) : string.Empty).ToList();
                                    MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                }
                            }

                            // IdTipoLinea is converted to int and compared with the enum values.
                            // For an int-backed enum, GetHashCode returns the numeric value.
                            // Prepago opens ActivityMiPrepago with no extras. Postpago opens
                            // ActivityMiPlan with tipo_menu, vista "0" and spinner "1".
                            // CuentaControl opens the same screen without tipo_menu, and any other
                            // type opens MainActivity with vista "-2" and spinner "0".
                            if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPlan));

                                actividadIntento.PutExtra("tipo_menu", objAuth.Lineas[0].IdTipoLinea);
                                actividadIntento.PutExtra("vista", "0");
                                actividadIntento.PutExtra("spinner", "1");
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                actividadIntento.PutExtra("vista", "0");
                                actividadIntento.PutExtra("spinner", "1");
                            }
                            else
                            {
                                actividadIntento = new Intent(this, typeof(MainActivity));
                                actividadIntento.PutExtra("vista", "-2");
                                actividadIntento.PutExtra("spinner", "0");
                            }

                            if (dialogConsumingSGA != null)
                            {
                                dialogConsumingSGA.Dismiss();
                            }

                            // Finish right after StartActivity removes the login screen, so Back
                            // from the destination does not return here.
                            StartActivity(actividadIntento);
                            Finish();
                        }
                        else if (objAuth.Lineas.Count > 1)
                        {
                            List<MisLineasEntity> lineasRecordadas = misLineasController.getMisLineasLocal(objLogin.Usuario);
                            if (lineasRecordadas != null && lineasRecordadas.Count > 0)
                            {
                                // The favourite comes from the locally stored lines, whose numbers
                                // may contain dashes, so they are stripped before comparing with
                                // the server's numbers. A stored "12-34" matches a server "1234".
                                MisLineasEntity lineaFavorita = lineasRecordadas.Where(s => s.Favorita).FirstOrDefault();
                                //Es Favorita y tiene que validar que sigan teniendo esa linea
                                if (lineaFavorita != null)
                                {
                                    if (objAuth.Lineas.Find(l => l.Numero.Equals(lineaFavorita.Numero.Replace("-", string.Empty))) != null)
                                    {
                                        // When a registration id is stored, the hub is
                                        // re-registered with every number from the server response
                                        // (not from local storage), each stripped of dashes.
                                        control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                                        if (control != null && !string.IsNullOrEmpty(control.RegistrationId))
                                        {
                                            ConstantsConfigurationList.UsuarioActual = responseIsAuth.cliente.Settings.Id;
                                            List<string> lNumeroAsociados = objAuth.Lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList();
                                            MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                        }

                                        objLogin.LineaFavorita = lineaFavorita.Numero;
                                        objLogin.LineaSeleccionada = lineaFavorita.Numero;
                                        objLogin.Email = objAuth.Settings.Mail;

                                        loginController.saveLoginLocalDB(objLogin);
                                        // Each Select with a side-effecting lambda is followed by
                                        // ToList to force enumeration. LINQ is deferred, so
                                        // without ToList the assignments would never run. The
                                        // order matters: all lines get the user id, all favourite
                                        // and selected flags are cleared, and then only the
                                        // matching line is set, so exactly one line carries each
                                        // flag.
                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        //Favorita
                                        objAuth.Lineas.Select(l => { l.Favorita = false; return l; }).ToList();
                                        //Seleccionada
                                        objAuth.Lineas.Select(l => { l.Seleccionada = false; return l; }).ToList();

                                        //Actualizando el Favorito
                                        objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Favorita = true;
                                        //Actualizando el Seleccionado
                                        objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Seleccionada = true;
                                        // FirstOrDefault cannot return null on the two lines above
                                        // because the Find check already proved a matching number
                                        // exists; the list is then saved.
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        //DashBoard
                                        if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else
                                        {
                                            actividadIntento = new Intent(this, typeof(MainActivity));
                                            actividadIntento.PutExtra("vista", "-2");
                                            actividadIntento.PutExtra("spinner", "0");
                                        }

                                        if (dialogConsumingSGA != null)
                                        {
                                            dialogConsumingSGA.Dismiss();
                                        }

                                        StartActivity(actividadIntento);
                                        Finish();
                                    }
                                    else
                                    {
                                        //Linea Favorita no se encuentra en Servicio del SGA y se vuelve a guardar en limpio
                                        objLogin.LineaFavorita = string.Empty;
                                        // The favourite no longer exists on the server, so the
                                        // saved record has empty favourite and selected numbers.
                                        // ActivityMiCuenta2 opens with escojer_linea "1" so the
                                        // user picks a line, after the server's lines are saved
                                        // with the user id stamped.
                                        objLogin.LineaSeleccionada = string.Empty;
                                        loginController.saveLoginLocalDB(objLogin);

                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                        actividadIntento.PutExtra("escojer_linea", "1");
                                        actividadIntento.PutExtra("spinner", "0");

                                        if (dialogConsumingSGA != null)
                                        {
                                            dialogConsumingSGA.Dismiss();
                                        }

                                        StartActivity(actividadIntento);
                                        Finish();
                                    }
                                }
                                else
                                {
                                    //No se tiene linea favorita y se vuelve a guardar en limpio
                                    objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                    // No favourite was stored, so the server lines are saved with
                                    // empty favourite and selection, and the user is sent to the
                                    // line picker with escojer_linea "1".
                                    misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                    objLogin.LineaFavorita = string.Empty;
                                    objLogin.LineaSeleccionada = string.Empty;
                                    loginController.saveLoginLocalDB(objLogin);

                                    actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                    actividadIntento.PutExtra("escojer_linea", "1");
                                    actividadIntento.PutExtra("spinner", "0");

                                    if (dialogConsumingSGA != null)
                                    {
                                        dialogConsumingSGA.Dismiss();
                                    }

                                    StartActivity(actividadIntento);
                                    Finish();
                                }
                            }
                            else
                            {
                                // No lines were stored locally for this user, as on a first login
                                // from this device. The flow matches the no-favourite case: save
                                // the server lines, clear favourite and selection, and open the
                                // line picker.
                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                objLogin.LineaFavorita = string.Empty;
                                objLogin.LineaSeleccionada = string.Empty;
                                loginController.saveLoginLocalDB(objLogin);

                                actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                actividadIntento.PutExtra("escojer_linea", "1");
                                actividadIntento.PutExtra("spinner", "0");

                                if (dialogConsumingSGA != null)
                                {
                                    dialogConsumingSGA.Dismiss();
                                }

                                StartActivity(actividadIntento);
                                Finish();
                            }
                        }
                        else
                        {
                            // Remaining case, a line count not above zero: the login record is
                            // saved, local lines for the user are cleared, and MainActivity opens
                            // with vista "-2" and spinner "0".
                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.limpiarDatosMisLineasLocal(objLogin.Usuario);
                            actividadIntento = new Intent(this, typeof(MainActivity));
                            actividadIntento.PutExtra("vista", "-2");
                            actividadIntento.PutExtra("spinner", "0");

                            if (dialogConsumingSGA != null)
                            {
                                dialogConsumingSGA.Dismiss();
                            }

                            StartActivity(actividadIntento);
                            Finish();
                        }
                    }
                    else
                    {
                        if (dialogConsumingSGA != null)
                        {
                            dialogConsumingSGA.Dismiss();
                        }
                        // The server's message becomes the exception text, so the catch below
                        // shows exactly that text to the user.
                        throw new Exception(responseIsAuth.respuesta.Message);
                    }
                    if (dialogConsumingSGA != null)
                    {
                        dialogConsumingSGA.Dismiss();
                    }
                }
                catch (Exception e1)
                {
                    // Any exception during routing, including null references in the response,
                    // ends here. Its Message is shown with CONTINUAR and the routing dialog is
                    // closed; the user stays on this screen.
                    var dialogLogin1 = new DialogGeneralCustomButton(this, e1.Message, "CONTINUAR", null, true);
                    dialogLogin1.Show(FragmentManager, "dialogLogin");
                    if (dialogConsumingSGA != null)
                    {
                        dialogConsumingSGA.Dismiss();
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a Google connection failure. If the shared client is already connected, the
        /// profile is read at once, after making sure the builder exists. Otherwise, when the
        /// failure carries a resolution, its intent sender is launched with request code 0, which
        /// OnActivityResult handles. A failed launch clears the in-progress flag and reconnects. A
        /// failure with no resolution leads to no action.
        /// </summary>
        private async void ResolveSignInError()
        {
            //Si la persona habia seleccionado que quería Loguearse con Google, se debe validar si ya se habia Logueado
            //en la página y solo Conectarse al Google Client que se inicializo en la LandingPage
            if (ConstantsConfigurationList.mGoogleApiClient.IsConnected)
            {
                if (builder != null)
                {
                    validDatosRedSocialGoogle();
                }
                else
                {
                    initBuilderLoginGoogle();
                    validDatosRedSocialGoogle();
                }
            }
            else
            {
                if (mConnectionResult.HasResolution)
                {
                    try
                    {
                        mIntentInProgress = true;
                        StartIntentSenderForResult(mConnectionResult.Resolution.IntentSender, 0, null, 0, 0, 0);
                    }
                    catch (Android.Content.IntentSender.SendIntentException e)
                    {
                        mIntentInProgress = false;
                        ConstantsConfigurationList.mGoogleApiClient.Connect();
                    }
                }
            }
        }

        /// <summary>
        /// When the authenticator reports success, the account's access_token property is prefixed
        /// with a network tag and passed as the "Token" extra to ActivitySMSAuth. An
        /// unauthenticated completion starts nothing.
        /// </summary>
        private void OnAuthenticationCompletedGoogle(object sender, AuthenticatorCompletedEventArgs e)
        {
            if (e.IsAuthenticated)
            {
                string Token = "Facebook-" + e.Account.Properties["access_token"];

                Intent ActividadIntento = new Intent(this, typeof(ActivitySMSAuth));
                ActividadIntento.PutExtra("Token", Token);
                StartActivity(ActividadIntento);
            }
        }

        /// <summary>
        /// Twitter sign-in. The availability request is the same as in BtnSocialGoogle_Click with
        /// redSocial "Twitter". A null response starts an OAuth 1.0a flow, and any client returned
        /// is routed with the same rules as in BtnSocialGoogle_Click.
        /// </summary>
        private async void BtnSocialTwitter_Click(object sender, EventArgs e)
        {
            // A fresh shared dialog replaces the previous one, so OnPause dismisses this instance
            // if the user leaves while the availability call is pending.
            dialog = new DialogCargando(this);
            dialog.Show();

            String deviceId = "";
            String sim = "";
            GetInfoPhone(ref deviceId, ref sim);

            AvailableTokenRequest requestIsAuth = new AvailableTokenRequest();
            requestIsAuth.deviceId = deviceId;
            requestIsAuth.redSocial = "Twitter";

            AvailableTokenResponse responseIsAuth = await SMSAuthManager.Instance.IsAvailable(requestIsAuth);

            if (dialog != null)
            {
                dialog.Dismiss();
            }

            if (responseIsAuth == null)
            {
                // The authenticator is stored in ConstantsConfigurationList.authTwitter with
                // consumer key and secret from that class, so it and its handlers stay referenced
                // from outside this activity while its UI runs. OAuth 1.0a needs three endpoints:
                // request token, authorize and access token. The callback URL is the address the
                // authenticator treats as the end of the flow.
                ConstantsConfigurationList.authTwitter = new Xamarin.Auth.OAuth1Authenticator(
                       consumerKey: ConstantsConfigurationList.ConsumerKeyTwitter,
                       consumerSecret: ConstantsConfigurationList.ConsumerSecretTwitter,
                       requestTokenUrl: new Uri("https://api.twitter.com/oauth/request_token"),
                       authorizeUrl: new Uri("https://api.twitter.com/oauth/authorize"),
                       accessTokenUrl: new Uri("https://api.twitter.com/oauth/access_token"),
                       callbackUrl: new Uri("https://mobile.twitter.com/home"));

                // Completed goes to OnAuthenticationCompletedTwitter, which reads oauth_token.
                // Errors go to OnAuthenticationFailed, and AllowCancel lets the user back out of
                // the sign-in page.
                ConstantsConfigurationList.authTwitter.Completed += OnAuthenticationCompletedTwitter;
                ConstantsConfigurationList.authTwitter.Error += OnAuthenticationFailed;
                ConstantsConfigurationList.authTwitter.AllowCancel = true;
                ConstantsConfigurationList.authTwitter.Title = "Login Twitter";

                // GetUI returns an intent for the authenticator's own sign-in screen. Completed
                // fires from that screen, after this handler has already returned.
                Intent ui = ConstantsConfigurationList.authTwitter.GetUI(this);
                StartActivity(ui);
            }
            else
            {
                // From here the routing repeats BtnSocialGoogle_Click line for line, with its own
                // routing dialog. Any change to the line rules must be made in all five sign-in
                // paths.
                DialogCargando dialogConsumingSGA = new DialogCargando(this);
                dialogConsumingSGA.Show();
                try
                {
                    LoginEntityLocalDB objLogin = new LoginEntityLocalDB();
                    LoginEntity objAuth = responseIsAuth.cliente;
                    // The user id is cliente.Settings.Id; a missing cliente or Settings throws
                    // into the catch at the end.
                    objLogin.Usuario = responseIsAuth.cliente.Settings.Id;

                    if ((objAuth != null && objAuth.login))
                    {
                        Intent actividadIntento;

                        try
                        {
                            // No lines: show mensajeUsuarioNoLogin with a chooser for the
                            // selnoria_asesores_url address and return without starting a session.
                            if (objAuth != null && (objAuth.Lineas == null || objAuth.Lineas.Count <= 0))
                            {
                                if (dialogConsumingSGA.IsVisible())
                                {
                                    dialogConsumingSGA.Dismiss();
                                }
                                Android.Net.Uri uri = Android.Net.Uri.Parse(GetString(Resource.String.selnoria_asesores_url).ToString());
                                Intent intent = new Intent(Intent.ActionView);
                                intent.SetData(uri);
                                Intent chooser = Intent.CreateChooser(intent, "Abrir con");

                                var dialogLoginFalse = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeUsuarioNoLogin), "ACEPTAR", chooser, false);
                                dialogLoginFalse.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }

                            // A single line without Numero is enough to stop sign-in, and nothing
                            // is written locally in that case.
                            List<MisLineasEntity> lineasSinNumero = objAuth.Lineas.Where(l => string.IsNullOrEmpty(l.Numero)).ToList();
                            if (lineasSinNumero != null && lineasSinNumero.Count > 0)
                            {
                                if (dialogConsumingSGA != null)
                                {
                                    dialogConsumingSGA.Dismiss();
                                }
                                DialogGeneralCustomButton dialogLineSinNumero = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeLineaSinNumero), "ACEPTAR", null, true);
                                dialogLineSinNumero.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }
                        }
                        catch (Exception eu)
                        {
                            Console.WriteLine(eu.ToString());
                        }

                        // These posts run on the UI thread once this handler yields, after Finish
                        // has been called on the successful paths.
                        new Thread(new ThreadStart(() =>
                        {
                            RunOnUiThread(() =>
                            {
                                MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave();
                            });
                        })).Start();

                        new Thread(new ThreadStart(() =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                LoginController.Instance.getTimeSessionExpired();
                            });
                        })).Start();

                        new Thread(new ThreadStart(() =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                MensajesController.Instance.getMaximoNumMensajesBakEnd();
                            });
                        })).Start();

                        SessionLoginController.Instance.Contexto = this;
                        SessionLoginController.Instance.startSessionTimer();
                        ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);
                        // Twitter logins never set Rercordar, so OnCreate will not refill the
                        // credential fields for them.
                        objLogin.Rercordar = false;

                        // One line: that line is marked favourite and selected and saved, then
                        // notifications are set up and the destination is chosen by line type, as
                        // in the Google path.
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
                            LoginEntityLocalDB objLoginAnterior = loginController.getLoginLocalDB();

                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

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
                                registrarDispositivoEnHubNotification();
                            }
                            else if (!string.IsNullOrEmpty(control.RegistrationId))
                            {
                                ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;
                                List<MisLineasEntity> lLineas = MisLineasController.Instance.getMisLineasLocal(ConstantsConfigurationList.UsuarioActual);
                                if (lLineas != null && lLineas.Count > 0)
                                {
                                    List<string> lNumeroAsociados = lLineas.Select(l => !string.IsNullOrEmpty(l.Numero) ? l.Numero.Replace("-", string.Empty) : string.Empty).ToList();
                                    MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                }
                            }

                            // Same type-to-screen table as the other paths: Prepago opens
                            // ActivityMiPrepago, Postpago and CuentaControl open ActivityMiPlan
                            // with vista "0", and others open MainActivity with vista "-2".
                            if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPlan));

                                actividadIntento.PutExtra("tipo_menu", objAuth.Lineas[0].IdTipoLinea);
                                actividadIntento.PutExtra("vista", "0");
                                actividadIntento.PutExtra("spinner", "1");
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                actividadIntento.PutExtra("vista", "0");
                                actividadIntento.PutExtra("spinner", "1");
                            }
                            else
                            {
                                actividadIntento = new Intent(this, typeof(MainActivity));
                                actividadIntento.PutExtra("vista", "-2");
                                actividadIntento.PutExtra("spinner", "0");
                            }

                            if (dialogConsumingSGA != null)
                            {
                                dialogConsumingSGA.Dismiss();
                            }

                            StartActivity(actividadIntento);
                            Finish();
                        }
                        else if (objAuth.Lineas.Count > 1)
                        {
                            // Several lines: the device's stored favourite decides the
                            // destination. Favourite numbers are compared without dashes against
                            // the server's numbers.
                            List<MisLineasEntity> lineasRecordadas = misLineasController.getMisLineasLocal(objLogin.Usuario);
                            if (lineasRecordadas != null && lineasRecordadas.Count > 0)
                            {
                                MisLineasEntity lineaFavorita = lineasRecordadas.Where(s => s.Favorita).FirstOrDefault();
                                //Es Favorita y tiene que validar que sigan teniendo esa linea
                                if (lineaFavorita != null)
                                {
                                    if (objAuth.Lineas.Find(l => l.Numero.Equals(lineaFavorita.Numero.Replace("-", string.Empty))) != null)
                                    {
                                        control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                                        if (control != null && !string.IsNullOrEmpty(control.RegistrationId))
                                        {
                                            ConstantsConfigurationList.UsuarioActual = responseIsAuth.cliente.Settings.Id;
                                            List<string> lNumeroAsociados = objAuth.Lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList();
                                            MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                        }

                                        objLogin.LineaFavorita = lineaFavorita.Numero;
                                        objLogin.LineaSeleccionada = lineaFavorita.Numero;
                                        objLogin.Email = objAuth.Settings.Mail;

                                        loginController.saveLoginLocalDB(objLogin);
                                        // ToList forces each side-effecting Select. The
                                        // clear-then-set order leaves exactly one favourite and
                                        // one selected line, the one whose number matches the
                                        // stored favourite.
                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        //Favorita
                                        objAuth.Lineas.Select(l => { l.Favorita = false; return l; }).ToList();
                                        //Seleccionada
                                        objAuth.Lineas.Select(l => { l.Seleccionada = false; return l; }).ToList();

                                        //Actualizando el Favorito
                                        objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Favorita = true;
                                        //Actualizando el Seleccionado
                                        objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Seleccionada = true;
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        //DashBoard
                                        if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else
                                        {
                                            actividadIntento = new Intent(this, typeof(MainActivity));
                                            actividadIntento.PutExtra("vista", "-2");
                                            actividadIntento.PutExtra("spinner", "0");
                                        }

                                        if (dialogConsumingSGA != null)
                                        {
                                            dialogConsumingSGA.Dismiss();
                                        }

                                        StartActivity(actividadIntento);
                                        Finish();
                                    }
                                    else
                                    {
                                        //Linea Favorita no se encuentra en Servicio del SGA y se vuelve a guardar en limpio
                                        objLogin.LineaFavorita = string.Empty;
                                        objLogin.LineaSeleccionada = string.Empty;
                                        loginController.saveLoginLocalDB(objLogin);

                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                        actividadIntento.PutExtra("escojer_linea", "1");
                                        actividadIntento.PutExtra("spinner", "0");

                                        if (dialogConsumingSGA != null)
                                        {
                                            dialogConsumingSGA.Dismiss();
                                        }

                                        StartActivity(actividadIntento);
                                        Finish();
                                    }
                                }
                                else
                                {
                                    //No se tiene linea favorita y se vuelve a guardar en limpio
                                    objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                    misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                    objLogin.LineaFavorita = string.Empty;
                                    objLogin.LineaSeleccionada = string.Empty;
                                    loginController.saveLoginLocalDB(objLogin);

                                    actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                    actividadIntento.PutExtra("escojer_linea", "1");
                                    actividadIntento.PutExtra("spinner", "0");

                                    if (dialogConsumingSGA != null)
                                    {
                                        dialogConsumingSGA.Dismiss();
                                    }

                                    StartActivity(actividadIntento);
                                    Finish();
                                }
                            }
                            else
                            {
                                // No local lines for this user yet, so the line picker opens with
                                // the server list saved.
                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                objLogin.LineaFavorita = string.Empty;
                                objLogin.LineaSeleccionada = string.Empty;
                                loginController.saveLoginLocalDB(objLogin);

                                actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                actividadIntento.PutExtra("escojer_linea", "1");
                                actividadIntento.PutExtra("spinner", "0");

                                if (dialogConsumingSGA != null)
                                {
                                    dialogConsumingSGA.Dismiss();
                                }

                                StartActivity(actividadIntento);
                                Finish();
                            }
                        }
                        else
                        {
                            // Non-positive line count: save login, wipe local lines, open
                            // MainActivity.
                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.limpiarDatosMisLineasLocal(objLogin.Usuario);
                            actividadIntento = new Intent(this, typeof(MainActivity));
                            actividadIntento.PutExtra("vista", "-2");
                            actividadIntento.PutExtra("spinner", "0");

                            if (dialogConsumingSGA != null)
                            {
                                dialogConsumingSGA.Dismiss();
                            }

                            StartActivity(actividadIntento);
                            Finish();
                        }
                    }
                    else
                    {
                        if (dialogConsumingSGA != null)
                        {
                            dialogConsumingSGA.Dismiss();
                        }
                        // A false login flag surfaces respuesta.Message through the catch below.
                        throw new Exception(responseIsAuth.respuesta.Message);
                    }
                    if (dialogConsumingSGA != null)
                    {
                        dialogConsumingSGA.Dismiss();
                    }
                }
                catch (Exception e1)
                {
                    var dialogLogin1 = new DialogGeneralCustomButton(this, e1.Message, "CONTINUAR", null, true);
                    dialogLogin1.Show(FragmentManager, "dialogLogin");
                    if (dialogConsumingSGA != null)
                    {
                        dialogConsumingSGA.Dismiss();
                    }
                }
            }
        }

        /// <summary>
        /// On success, the account's oauth_token property gets the "Twitter-" prefix and goes to
        /// ActivitySMSAuth as "Token". For example, a token "abc" is sent as "Twitter-abc".
        /// </summary>
        private void OnAuthenticationCompletedTwitter(object sender, AuthenticatorCompletedEventArgs e)
        {
            if (e.IsAuthenticated)
            {
                string Token = "Twitter-" + e.Account.Properties["oauth_token"];

                Intent ActividadIntento = new Intent(this, typeof(ActivitySMSAuth));
                ActividadIntento.PutExtra("Token", Token);
                StartActivity(ActividadIntento);
            }
        }

        /// <summary>
        /// Facebook sign-in through Xamarin.Auth. The availability request is the same as the other
        /// social buttons with redSocial "Facebook". A null response opens an OAuth 2 implicit-flow
        /// page, and a returned client is routed as in BtnSocialGoogle_Click. This path is separate
        /// from the hidden Facebook SDK LoginButton, whose results arrive in OnSuccess.
        /// </summary>
        private async void BtnSocialFacebook_Click(object sender, EventArgs e)
        {
            dialog = new DialogCargando(this);
            dialog.Show();

            String deviceId = "";
            String sim = "";
            GetInfoPhone(ref deviceId, ref sim);

            AvailableTokenRequest requestIsAuth = new AvailableTokenRequest();
            requestIsAuth.deviceId = deviceId;
            requestIsAuth.redSocial = "Facebook";

            AvailableTokenResponse responseIsAuth = await SMSAuthManager.Instance.IsAvailable(requestIsAuth);

            if (dialog != null)
            {
                dialog.Dismiss();
            }

            if (responseIsAuth == null)
            {
                // Kept in ConstantsConfigurationList.authFacebook. The scope is empty, so only the
                // default permissions are requested. The redirect URL marks the end of the flow,
                // where the authenticator reads the access token and raises Completed.
                ConstantsConfigurationList.authFacebook = new OAuth2Authenticator(
                       clientId: "YOUR_FACEBOOK_APP_ID",
                       scope: "",
                       authorizeUrl: new Uri("https://www.facebook.com/v2.9/dialog/oauth/"),
                       redirectUrl: new Uri("https://www.facebook.com/connect/login_success.html"));

                // Completed goes to OnAuthenticationCompleted, which builds a "Facebook-" token.
                // Errors go to the shared OnAuthenticationFailed.
                ConstantsConfigurationList.authFacebook.Completed += OnAuthenticationCompleted;
                ConstantsConfigurationList.authFacebook.Error += OnAuthenticationFailed;
                ConstantsConfigurationList.authFacebook.AllowCancel = true;
                ConstantsConfigurationList.authFacebook.Title = "Login Facebook";

                Intent ui = ConstantsConfigurationList.authFacebook.GetUI(this);
                StartActivity(ui);
            }
            else
            {
                // Routing below duplicates the Google and Twitter handlers, with no remembered
                // credentials, analytics or server message.
                DialogCargando dialogConsumingSGA = new DialogCargando(this);
                dialogConsumingSGA.Show();
                try
                {
                    LoginEntityLocalDB objLogin = new LoginEntityLocalDB();
                    LoginEntity objAuth = responseIsAuth.cliente;
                    // The user id comes from the returned client's settings; the catch at the end
                    // turns any failure here into a message dialog.
                    objLogin.Usuario = responseIsAuth.cliente.Settings.Id;

                    if ((objAuth != null && objAuth.login))
                    {
                        Intent actividadIntento;

                        try
                        {
                            // Accounts without lines are sent toward the advisers URL from the
                            // dialog's button and not signed in.
                            if (objAuth != null && (objAuth.Lineas == null || objAuth.Lineas.Count <= 0))
                            {
                                if (dialogConsumingSGA.IsVisible())
                                {
                                    dialogConsumingSGA.Dismiss();
                                }
                                Android.Net.Uri uri = Android.Net.Uri.Parse(GetString(Resource.String.selnoria_asesores_url).ToString());
                                Intent intent = new Intent(Intent.ActionView);
                                intent.SetData(uri);
                                Intent chooser = Intent.CreateChooser(intent, "Abrir con");

                                var dialogLoginFalse = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeUsuarioNoLogin), "ACEPTAR", chooser, false);
                                dialogLoginFalse.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }

                            // Lines lacking a number make the dialog mensajeLineaSinNumero appear,
                            // and the method returns with nothing stored.
                            List<MisLineasEntity> lineasSinNumero = objAuth.Lineas.Where(l => string.IsNullOrEmpty(l.Numero)).ToList();
                            if (lineasSinNumero != null && lineasSinNumero.Count > 0)
                            {
                                if (dialogConsumingSGA != null)
                                {
                                    dialogConsumingSGA.Dismiss();
                                }
                                DialogGeneralCustomButton dialogLineSinNumero = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeLineaSinNumero), "ACEPTAR", null, true);
                                dialogLineSinNumero.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }
                        }
                        catch (Exception eu)
                        {
                            Console.WriteLine(eu.ToString());
                        }

                        // Menu items, session expiry time and the maximum message count are
                        // refreshed in work posted to the UI thread.
                        new Thread(new ThreadStart(() =>
                        {
                            RunOnUiThread(() =>
                            {
                                MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave();
                            });
                        })).Start();

                        new Thread(new ThreadStart(() =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                LoginController.Instance.getTimeSessionExpired();
                            });
                        })).Start();

                        new Thread(new ThreadStart(() =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                MensajesController.Instance.getMaximoNumMensajesBakEnd();
                            });
                        })).Start();

                        SessionLoginController.Instance.Contexto = this;
                        SessionLoginController.Instance.startSessionTimer();
                        ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);
                        objLogin.Rercordar = false;

                        // Exactly one line: it becomes favourite and selected, and notification
                        // registration is created or refreshed before the dashboard opens.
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
                            LoginEntityLocalDB objLoginAnterior = loginController.getLoginLocalDB();

                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                            // A stored control record with an empty RegistrationId triggers
                            // neither registration branch.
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
                                registrarDispositivoEnHubNotification();
                            }
                            else if (!string.IsNullOrEmpty(control.RegistrationId))
                            {
                                ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;
                                List<MisLineasEntity> lLineas = MisLineasController.Instance.getMisLineasLocal(ConstantsConfigurationList.UsuarioActual);
                                if (lLineas != null && lLineas.Count > 0)
                                {
                                    List<string> lNumeroAsociados = lLineas.Select(l => !string.IsNullOrEmpty(l.Numero) ? l.Numero.Replace("-", string.Empty) : string.Empty).ToList();
                                    MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                }
                            }

                            // IdTipoLinea from the server decides the dashboard; only the Postpago
                            // target receives tipo_menu.
                            if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPlan));

                                actividadIntento.PutExtra("tipo_menu", objAuth.Lineas[0].IdTipoLinea);
                                actividadIntento.PutExtra("vista", "0");
                                actividadIntento.PutExtra("spinner", "1");
                            }
                            else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                            {
                                actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                actividadIntento.PutExtra("vista", "0");
                                actividadIntento.PutExtra("spinner", "1");
                            }
                            else
                            {
                                actividadIntento = new Intent(this, typeof(MainActivity));
                                actividadIntento.PutExtra("vista", "-2");
                                actividadIntento.PutExtra("spinner", "0");
                            }

                            if (dialogConsumingSGA != null)
                            {
                                dialogConsumingSGA.Dismiss();
                            }

                            StartActivity(actividadIntento);
                            Finish();
                        }
                        else if (objAuth.Lineas.Count > 1)
                        {
                            // Multi-line case: the favourite from local storage is kept only if
                            // the server still lists its number.
                            List<MisLineasEntity> lineasRecordadas = misLineasController.getMisLineasLocal(objLogin.Usuario);
                            if (lineasRecordadas != null && lineasRecordadas.Count > 0)
                            {
                                MisLineasEntity lineaFavorita = lineasRecordadas.Where(s => s.Favorita).FirstOrDefault();
                                //Es Favorita y tiene que validar que sigan teniendo esa linea
                                if (lineaFavorita != null)
                                {
                                    if (objAuth.Lineas.Find(l => l.Numero.Equals(lineaFavorita.Numero.Replace("-", string.Empty))) != null)
                                    {
                                        control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                                        if (control != null && !string.IsNullOrEmpty(control.RegistrationId))
                                        {
                                            ConstantsConfigurationList.UsuarioActual = responseIsAuth.cliente.Settings.Id;
                                            List<string> lNumeroAsociados = objAuth.Lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList();
                                            MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                        }

                                        objLogin.LineaFavorita = lineaFavorita.Numero;
                                        objLogin.LineaSeleccionada = lineaFavorita.Numero;
                                        objLogin.Email = objAuth.Settings.Mail;

                                        loginController.saveLoginLocalDB(objLogin);
                                        // The forced enumerations stamp the user id, clear both
                                        // flags on every line, and then set them on the matching
                                        // line before saving.
                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        //Favorita
                                        objAuth.Lineas.Select(l => { l.Favorita = false; return l; }).ToList();
                                        //Seleccionada
                                        objAuth.Lineas.Select(l => { l.Seleccionada = false; return l; }).ToList();

                                        //Actualizando el Favorito
                                        objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Favorita = true;
                                        //Actualizando el Seleccionado
                                        objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Seleccionada = true;
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        //DashBoard
                                        if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                                        {
                                            actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                            actividadIntento.PutExtra("vista", "-1");
                                            actividadIntento.PutExtra("spinner", "1");
                                        }
                                        else
                                        {
                                            actividadIntento = new Intent(this, typeof(MainActivity));
                                            actividadIntento.PutExtra("vista", "-2");
                                            actividadIntento.PutExtra("spinner", "0");
                                        }

                                        if (dialogConsumingSGA != null)
                                        {
                                            dialogConsumingSGA.Dismiss();
                                        }

                                        StartActivity(actividadIntento);
                                        Finish();
                                    }
                                    else
                                    {
                                        //Linea Favorita no se encuentra en Servicio del SGA y se vuelve a guardar en limpio
                                        objLogin.LineaFavorita = string.Empty;
                                        objLogin.LineaSeleccionada = string.Empty;
                                        loginController.saveLoginLocalDB(objLogin);

                                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                        actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                        actividadIntento.PutExtra("escojer_linea", "1");
                                        actividadIntento.PutExtra("spinner", "0");

                                        if (dialogConsumingSGA != null)
                                        {
                                            dialogConsumingSGA.Dismiss();
                                        }

                                        StartActivity(actividadIntento);
                                        Finish();
                                    }
                                }
                                else
                                {
                                    //No se tiene linea favorita y se vuelve a guardar en limpio
                                    objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                    misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                    objLogin.LineaFavorita = string.Empty;
                                    objLogin.LineaSeleccionada = string.Empty;
                                    loginController.saveLoginLocalDB(objLogin);

                                    actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                    actividadIntento.PutExtra("escojer_linea", "1");
                                    actividadIntento.PutExtra("spinner", "0");

                                    if (dialogConsumingSGA != null)
                                    {
                                        dialogConsumingSGA.Dismiss();
                                    }

                                    StartActivity(actividadIntento);
                                    Finish();
                                }
                            }
                            else
                            {
                                // First multi-line login on this device: the lines are saved and
                                // the user chooses one.
                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                                objLogin.LineaFavorita = string.Empty;
                                objLogin.LineaSeleccionada = string.Empty;
                                loginController.saveLoginLocalDB(objLogin);

                                actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                actividadIntento.PutExtra("escojer_linea", "1");
                                actividadIntento.PutExtra("spinner", "0");

                                if (dialogConsumingSGA != null)
                                {
                                    dialogConsumingSGA.Dismiss();
                                }

                                StartActivity(actividadIntento);
                                Finish();
                            }
                        }
                        else
                        {
                            // Non-positive count: local lines are cleared and MainActivity opens
                            // with vista "-2".
                            loginController.saveLoginLocalDB(objLogin);
                            misLineasController.limpiarDatosMisLineasLocal(objLogin.Usuario);
                            actividadIntento = new Intent(this, typeof(MainActivity));
                            actividadIntento.PutExtra("vista", "-2");
                            actividadIntento.PutExtra("spinner", "0");

                            if (dialogConsumingSGA != null)
                            {
                                dialogConsumingSGA.Dismiss();
                            }

                            StartActivity(actividadIntento);
                            Finish();
                        }
                    }
                    else
                    {
                        if (dialogConsumingSGA != null)
                        {
                            dialogConsumingSGA.Dismiss();
                        }
                        // The server's explanation reaches the user through the catch's dialog.
                        throw new Exception(responseIsAuth.respuesta.Message);
                    }
                    if (dialogConsumingSGA != null)
                    {
                        dialogConsumingSGA.Dismiss();
                    }
                }
                catch (Exception e1)
                {
                    var dialogLogin1 = new DialogGeneralCustomButton(this, e1.Message, "CONTINUAR", null, true);
                    dialogLogin1.Show(FragmentManager, "dialogLogin");
                    if (dialogConsumingSGA != null)
                    {
                        dialogConsumingSGA.Dismiss();
                    }
                }
            }
        }

        /// <summary>
        /// Completion handler for the Facebook authenticator. Only an authenticated result
        /// continues; its access_token gets the "Facebook-" prefix and goes to ActivitySMSAuth as
        /// the "Token" extra.
        /// </summary>
        private void OnAuthenticationCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            if (e.IsAuthenticated)
            {
                string Token = "Facebook-" + e.Account.Properties["access_token"];

                Intent ActividadIntento = new Intent(this, typeof(ActivitySMSAuth));
                ActividadIntento.PutExtra("Token", Token);
                StartActivity(ActividadIntento);
            }
        }

        /// <summary>
        /// Errors from the Twitter and Facebook authenticators arrive here and produce no message
        /// on this screen.
        /// </summary>
        private void OnAuthenticationFailed(object sender, AuthenticatorErrorEventArgs e)
        {
        }

        /// <summary>
        /// Reads the device id and SIM serial from TelephonyManager. Any exception, such as a
        /// SecurityException when phone-state access is not granted, sets both outputs to "NOT
        /// FOUND" through the chained assignment.
        /// </summary>
        private void GetInfoPhone(ref String deviceID, ref String sim)
        {
            TelephonyManager telManager;
            try
            {
                telManager = (TelephonyManager)GetSystemService(Context.TelephonyService);
                deviceID = telManager.DeviceId;
                sim = telManager.SimSerialNumber;
            }
            catch (Exception e1)
            {
                deviceID = sim = "NOT FOUND";
            }
        }

        /// <summary>
        /// Registration replaces this screen: the activity finishes after starting
        /// ActivityRegistrarUsuario.
        /// </summary>
        private void labelRegistrarme_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(ActivityRegistrarUsuario));
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// Password recovery happens outside the app, in the browser opened by NativeBrowser at
        /// ConstantsConfigurationList.UrlRecordarConstrasena.
        /// </summary>
        private void labelOlvideContrasena_Click(object sender, EventArgs e)
        {
            NativeBrowser nativeBrower = new NativeBrowser();
            nativeBrower.openNativeBrowser(this, ConstantsConfigurationList.UrlRecordarConstrasena);
        }

        /// <summary>
        /// Flips recordar_user and writes it back to the radio button. Only the flag is changed
        /// here; buttonIngresarAuth_Click later reads radioRecordarme.Checked to set Rercordar.
        /// </summary>
        private void radioRecordarme_Click(object sender, EventArgs e)
        {
            if (recordar_user)
            {
                recordar_user = false;
            }
            else
            {
                recordar_user = true;
            }

            radioRecordarme.Checked = recordar_user;
        }

        /// <summary>
        /// Credential sign-in. Empty fields stop before any network call.
        /// validarUsuarioyPasswordToken returns the LoginEntity kept in objAuth. On success the
        /// routing matches the social paths, but Rercordar follows the radio button, an Insights
        /// event records the elapsed time, and a server message from LoginController.GetMessage can
        /// be shown before navigation. On failure the dialog chosen depends on a null result,
        /// connectivity and the mensaje code.
        /// </summary>
        private async void buttonIngresarAuth_Click(object sender, EventArgs e)
        {
            Stopwatch timerElapsed = new Stopwatch();
            // The stopwatch starts before validation, so the reported time covers the field check,
            // the network call and local saving.
            timerElapsed.Start();

            // Both fields must be non-empty. A blank user or password shows the wrong-credentials
            // dialog and returns without showing the loading dialog.
            if (string.IsNullOrEmpty(textCedulaAuth.Text) || string.IsNullOrEmpty(textContrasenaAuth.Text))
            {
                var dialogLogin = new DialogosLogin(this, "Oops, verifica los datos ingresados.Tu usuario o contraseña son incorrectos", "CONTINUAR");
                dialogLogin.Show(FragmentManager, "dialogLogin");
                return;
            }

            // The typed password is kept on objLogin, and saveLoginLocalDB later stores it. That
            // stored value is what OnCreate puts back into the field when Rercordar is true.
            LoginEntityLocalDB objLogin = new LoginEntityLocalDB() { Usuario = textCedulaAuth.Text, Password = textContrasenaAuth.Text };
            // Shows the shared dialog, which is the instance from OnCreate or the last one made by
            // a social button.
            dialog.Show();
            objAuth = await loginController.validarUsuarioyPasswordToken(objLogin);
            // Success needs a non-null result with login true; everything else falls to the
            // failure branch at the end.
            if (objAuth != null && objAuth.login)
            {
                Intent actividadIntento;

                try
                {
                    // No lines: the dialog closes and the advisers chooser is offered through
                    // mensajeUsuarioNoLogin; no session starts.
                    if (objAuth != null && (objAuth.Lineas == null || objAuth.Lineas.Count <= 0))
                    {
                        if (dialog.IsVisible())
                        {
                            dialog.Dismiss();
                        }
                        Android.Net.Uri uri = Android.Net.Uri.Parse(GetString(Resource.String.selnoria_asesores_url).ToString());
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetData(uri);
                        Intent chooser = Intent.CreateChooser(intent, "Abrir con");

                        var dialogLoginFalse = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeUsuarioNoLogin), "ACEPTAR", chooser, false);
                        dialogLoginFalse.Show(FragmentManager, "dialogNoLogin");
                        return;
                    }

                    // Any numberless line blocks sign-in with mensajeLineaSinNumero before
                    // anything is saved.
                    List<MisLineasEntity> lineasSinNumero = objAuth.Lineas.Where(l => string.IsNullOrEmpty(l.Numero)).ToList();
                    if (lineasSinNumero != null && lineasSinNumero.Count > 0)
                    {
                        if (dialog != null)
                        {
                            dialog.Dismiss();
                        }
                        DialogGeneralCustomButton dialogLineSinNumero = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeLineaSinNumero), "ACEPTAR", null, true);
                        dialogLineSinNumero.Show(FragmentManager, "dialogNoLogin");
                        return;
                    }
                }
                catch (Exception eu)
                {
                    Console.WriteLine(eu.ToString());
                }

                // Background refreshes are posted to the UI thread and run after this handler
                // finishes its current synchronous run.
                new Thread(new ThreadStart(() =>
                {
                    RunOnUiThread(() =>
                    {
                        MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave();
                    });
                })).Start();

                Log.Debug(TAG, "Cedula=" + objLogin.Usuario);

                Log.Debug(TAG, "Antes de getTimeSessionExpired()");

                new Thread(new ThreadStart(() =>
                {
                    RunOnUiThread(() =>
                    {
                        LoginController.Instance.getTimeSessionExpired();
                    });
                })).Start();

                Log.Debug(TAG, "Despues de getTimeSessionExpired()");

                new Thread(new ThreadStart(() =>
                {
                    Log.Debug("authlog_Error", "Antes de consumir No Maximo de Mensaje");
                    RunOnUiThread(() =>
                    {
                        MensajesController.Instance.getMaximoNumMensajesBakEnd();
                    });
                })).Start();

                Log.Debug("authlog_Error", "Instruccion despues de Hilo No Maximo de Mensaje");


                // The session timer starts once sign-in succeeds, and account settings are saved
                // before the line handling below.
                SessionLoginController.Instance.Contexto = this;
                SessionLoginController.Instance.startSessionTimer();

                Log.Debug("authlog_Error", "Antes de saveMiCuentaLocal(objAuth.Settings)");
                ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);

                Log.Debug("authlog_Error", "despues de saveMiCuentaLocal(objAuth.Settings)");

                // Rercordar follows the radio button's current Checked state, so OnCreate restores
                // user and password next time only if the box was checked at sign-in.
                objLogin.Rercordar = false;
                if (radioRecordarme.Checked)
                {
                    objLogin.Rercordar = true;
                }

                // One line: it is marked favourite and selected and saved, push registration is
                // created or refreshed, and the destination follows the line type, as in the
                // social paths.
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
                    LoginEntityLocalDB objLoginAnterior = loginController.getLoginLocalDB();

                    loginController.saveLoginLocalDB(objLogin);
                    misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                    // With no control record, one is created and GCM registration starts. With a
                    // stored RegistrationId, the hub is re-registered with the local numbers minus
                    // dashes. With an empty id, nothing is done.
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
                        registrarDispositivoEnHubNotification();
                    }
                    else if (!string.IsNullOrEmpty(control.RegistrationId))
                    {
                        ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;
                        List<MisLineasEntity> lLineas = MisLineasController.Instance.getMisLineasLocal(ConstantsConfigurationList.UsuarioActual);
                        if (lLineas != null && lLineas.Count > 0)
                        {
                            List<string> lNumeroAsociados = lLineas.Select(l => !string.IsNullOrEmpty(l.Numero) ? l.Numero.Replace("-", string.Empty) : string.Empty).ToList();
                            MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                        }
                    }

                    // Type table: Prepago opens ActivityMiPrepago. Postpago opens ActivityMiPlan
                    // with tipo_menu, vista "0" and spinner "1". CuentaControl opens
                    // ActivityMiPlan with vista "0" and spinner "1", and any other type opens
                    // MainActivity with vista "-2".
                    if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                    {
                        actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                    }
                    else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                    {
                        actividadIntento = new Intent(this, typeof(ActivityMiPlan));

                        actividadIntento.PutExtra("tipo_menu", objAuth.Lineas[0].IdTipoLinea);
                        actividadIntento.PutExtra("vista", "0");
                        actividadIntento.PutExtra("spinner", "1");
                    }
                    else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                    {
                        actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                        actividadIntento.PutExtra("vista", "0");
                        actividadIntento.PutExtra("spinner", "1");
                    }
                    else
                    {
                        actividadIntento = new Intent(this, typeof(MainActivity));
                        actividadIntento.PutExtra("vista", "-2");
                        actividadIntento.PutExtra("spinner", "0");
                    }

                    // The timer stops once the destination is chosen. Elapsed.ToString gives the
                    // form hh:mm:ss.fffffff, for example "00:00:02.5000000". That string goes into
                    // the Insights warning event together with the account name, the login flag
                    // and the server's mensaje.
                    timerElapsed.Stop();

                    Dictionary<string, string> eventMesage = new Dictionary<string, string>();
                    eventMesage.Add("key", objAuth.Settings.Nombre);
                    eventMesage.Add("login", objAuth.login.ToString());
                    eventMesage.Add("message", objAuth.mensaje);
                    eventMesage.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                    InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", eventMesage);

                    // GetMessage fills the string by reference. A null result becomes the sentinel
                    // "No mostrar", and double quotes are replaced by spaces, so "\"Hola\""
                    // becomes " Hola ". A non-empty text other than the sentinel is shown in a
                    // dialog that receives actividadIntento, and navigation is left to that dialog
                    // instead of starting here.
                    string mesage = string.Empty;
                    LoginController.Instance.GetMessage(ref mesage);
                    mesage = (mesage != null) ? mesage.Replace('"', ' ') : "No mostrar";
                    if (!string.IsNullOrEmpty(mesage) && !mesage.Equals("No mostrar"))
                    {
                        dialog.Dismiss();
                        var dialogMessage = new DialogGeneralCustomButton(this, mesage, "ACEPTAR", actividadIntento, true);
                        dialogMessage.Show(FragmentManager, "dialogNoLogin");
                        return;
                    }
                    else
                    {
                        // Without a message the destination opens at once and this screen
                        // finishes.
                        StartActivity(actividadIntento);
                        Finish();
                    }

                    if (dialog != null)
                    {
                        dialog.Dismiss();
                    }
                }
                else if (objAuth.Lineas.Count > 1)
                {
                    // Several lines: the favourite stored locally from a previous login chooses
                    // the dashboard, compared without dashes against the server's numbers.
                    List<MisLineasEntity> lineasRecordadas = misLineasController.getMisLineasLocal(objLogin.Usuario);
                    if (lineasRecordadas != null && lineasRecordadas.Count > 0)
                    {
                        MisLineasEntity lineaFavorita = lineasRecordadas.Where(s => s.Favorita).FirstOrDefault();
                        //Es Favorita y tiene que validar que sigan teniendo esa linea
                        if (lineaFavorita != null)
                        {
                            if (objAuth.Lineas.Find(l => l.Numero.Equals(lineaFavorita.Numero.Replace("-", string.Empty))) != null)
                            {
                                control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                                if (control != null && !string.IsNullOrEmpty(control.RegistrationId))
                                {
                                    // The current user is taken from the user field's text, which
                                    // is what objLogin.Usuario was built from in this handler.
                                    ConstantsConfigurationList.UsuarioActual = textCedulaAuth.Text;
                                    List<string> lNumeroAsociados = objAuth.Lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList();
                                    MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                }

                                objLogin.LineaFavorita = lineaFavorita.Numero;
                                objLogin.LineaSeleccionada = lineaFavorita.Numero;
                                objLogin.Email = objAuth.Settings.Mail;

                                loginController.saveLoginLocalDB(objLogin);
                                // Each Select is forced with ToList so its assignments run.
                                // Clearing all flags before setting the match leaves exactly one
                                // favourite and one selected line.
                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                //Favorita
                                objAuth.Lineas.Select(l => { l.Favorita = false; return l; }).ToList();
                                //Seleccionada
                                objAuth.Lineas.Select(l => { l.Seleccionada = false; return l; }).ToList();

                                //Actualizando el Favorito
                                objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Favorita = true;
                                //Actualizando el Seleccionado
                                objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Seleccionada = true;
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                //DashBoard
                                if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                                {
                                    actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                                    actividadIntento.PutExtra("vista", "-1");
                                    actividadIntento.PutExtra("spinner", "1");
                                }
                                else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                                {
                                    actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                    actividadIntento.PutExtra("vista", "-1");
                                    actividadIntento.PutExtra("spinner", "1");
                                }
                                else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                                {
                                    actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                    actividadIntento.PutExtra("vista", "-1");
                                    actividadIntento.PutExtra("spinner", "1");
                                }
                                else
                                {
                                    actividadIntento = new Intent(this, typeof(MainActivity));
                                    actividadIntento.PutExtra("vista", "-2");
                                    actividadIntento.PutExtra("spinner", "0");
                                }

                                // Analytics and the optional server message run on every
                                // multi-line route, each with its own destination intent.
                                timerElapsed.Stop();

                                Dictionary<string, string> eventMesage = new Dictionary<string, string>();
                                eventMesage.Add("key", objLogin.Nombre);
                                eventMesage.Add("login", objAuth.login.ToString());
                                eventMesage.Add("message", objAuth.mensaje);
                                eventMesage.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                                InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", eventMesage);

                                string mesage = string.Empty;
                                LoginController.Instance.GetMessage(ref mesage);
                                mesage = (mesage != null) ? mesage.Replace('"', ' ') : "No mostrar";
                                // A message that survives the quote replacement and is not "No
                                // mostrar" holds navigation behind the dialog's ACEPTAR button.
                                if (!string.IsNullOrEmpty(mesage) && !mesage.Equals("No mostrar"))
                                {
                                    dialog.Dismiss();
                                    var dialogMessage = new DialogGeneralCustomButton(this, mesage, "ACEPTAR", actividadIntento, true);
                                    dialogMessage.Show(FragmentManager, "dialogNoLogin");
                                    return;
                                }
                                else
                                {
                                    StartActivity(actividadIntento);
                                    Finish();
                                }

                                if (dialog != null)
                                {
                                    dialog.Dismiss();
                                }
                            }
                            else
                            {
                                //Linea Favorita no se encuentra en Servicio del SGA y se vuelve a guardar en limpio
                                objLogin.LineaFavorita = string.Empty;
                                // The favourite is gone from the server list, so the saved
                                // selections are blanked and ActivityMiCuenta2 opens with
                                // escojer_linea "1".
                                objLogin.LineaSeleccionada = string.Empty;
                                loginController.saveLoginLocalDB(objLogin);

                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                actividadIntento.PutExtra("escojer_linea", "1");
                                actividadIntento.PutExtra("spinner", "0");

                                timerElapsed.Stop();

                                Dictionary<string, string> eventMesage = new Dictionary<string, string>();
                                eventMesage.Add("key", objLogin.Nombre);
                                eventMesage.Add("login", objAuth.login.ToString());
                                eventMesage.Add("message", objAuth.mensaje);
                                eventMesage.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                                InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", eventMesage);

                                string mesage = string.Empty;
                                LoginController.Instance.GetMessage(ref mesage);
                                mesage = (mesage != null) ? mesage.Replace('"', ' ') : "No mostrar";
                                if (!string.IsNullOrEmpty(mesage) && !mesage.Equals("No mostrar"))
                                {
                                    dialog.Dismiss();
                                    var dialogMessage = new DialogGeneralCustomButton(this, mesage, "ACEPTAR", actividadIntento, true);
                                    dialogMessage.Show(FragmentManager, "dialogNoLogin");
                                    return;
                                }
                                else
                                {
                                    StartActivity(actividadIntento);
                                    Finish();
                                }

                                if (dialog != null)
                                {
                                    dialog.Dismiss();
                                }
                            }
                        }
                        else
                        {
                            //No se tiene linea favorita y se vuelve a guardar en limpio
                            objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                            // No favourite stored: the server lines are saved and the user picks
                            // one in ActivityMiCuenta2.
                            misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                            objLogin.LineaFavorita = string.Empty;
                            objLogin.LineaSeleccionada = string.Empty;
                            loginController.saveLoginLocalDB(objLogin);

                            actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                            actividadIntento.PutExtra("escojer_linea", "1");
                            actividadIntento.PutExtra("spinner", "0");

                            timerElapsed.Stop();

                            Dictionary<string, string> eventMesage = new Dictionary<string, string>();
                            eventMesage.Add("key", objLogin.Nombre);
                            eventMesage.Add("login", objAuth.login.ToString());
                            eventMesage.Add("message", objAuth.mensaje);
                            eventMesage.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                            InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", eventMesage);

                            string mesage = string.Empty;
                            LoginController.Instance.GetMessage(ref mesage);
                            mesage = (mesage != null) ? mesage.Replace('"', ' ') : "No mostrar";
                            if (!string.IsNullOrEmpty(mesage) && !mesage.Equals("No mostrar"))
                            {
                                dialog.Dismiss();
                                var dialogMessage = new DialogGeneralCustomButton(this, mesage, "ACEPTAR", actividadIntento, true);
                                dialogMessage.Show(FragmentManager, "dialogNoLogin");
                                return;
                            }
                            else
                            {
                                StartActivity(actividadIntento);
                                Finish();
                            }

                            if (dialog != null)
                            {
                                dialog.Dismiss();
                            }
                        }
                    }
                    else
                    {
                        // Nothing stored locally for this user: save the lines and open the line
                        // picker, after the same analytics and message handling.
                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                        objLogin.LineaFavorita = string.Empty;
                        objLogin.LineaSeleccionada = string.Empty;
                        loginController.saveLoginLocalDB(objLogin);

                        actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                        actividadIntento.PutExtra("escojer_linea", "1");
                        actividadIntento.PutExtra("spinner", "0");

                        timerElapsed.Stop();

                        Dictionary<string, string> eventMesage = new Dictionary<string, string>();
                        eventMesage.Add("key", objLogin.Nombre);
                        eventMesage.Add("login", objAuth.login.ToString());
                        eventMesage.Add("message", objAuth.mensaje);
                        eventMesage.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                        InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", eventMesage);

                        string mesage = string.Empty;
                        LoginController.Instance.GetMessage(ref mesage);
                        mesage = (mesage != null) ? mesage.Replace('"', ' ') : "No mostrar";
                        if (!string.IsNullOrEmpty(mesage) && !mesage.Equals("No mostrar"))
                        {
                            dialog.Dismiss();
                            var dialogMessage = new DialogGeneralCustomButton(this, mesage, "ACEPTAR", actividadIntento, true);
                            dialogMessage.Show(FragmentManager, "dialogNoLogin");
                            return;
                        }
                        else
                        {
                            StartActivity(actividadIntento);
                            Finish();
                        }

                        if (dialog != null)
                        {
                            dialog.Dismiss();
                        }
                    }
                }
                else
                {
                    // Non-positive line count: the login is saved, local lines are cleared, and
                    // MainActivity opens with vista "-2" after analytics and the optional message.
                    loginController.saveLoginLocalDB(objLogin);
                    misLineasController.limpiarDatosMisLineasLocal(objLogin.Usuario);
                    actividadIntento = new Intent(this, typeof(MainActivity));
                    actividadIntento.PutExtra("vista", "-2");
                    actividadIntento.PutExtra("spinner", "0");

                    timerElapsed.Stop();

                    Dictionary<string, string> eventMesage = new Dictionary<string, string>();
                    eventMesage.Add("key", objLogin.Nombre);
                    eventMesage.Add("login", objAuth.login.ToString());
                    eventMesage.Add("message", objAuth.mensaje);
                    eventMesage.Add("time-enlapse", timerElapsed.Elapsed.ToString());
                    InsightsReport.WarningReport("LoginAndroid - Launch View MiPlan - MiPrepago", eventMesage);

                    string mesage = string.Empty;
                    LoginController.Instance.GetMessage(ref mesage);
                    mesage = (mesage != null) ? mesage.Replace('"', ' ') : "No mostrar";
                    if (!string.IsNullOrEmpty(mesage) && !mesage.Equals("No mostrar"))
                    {
                        dialog.Dismiss();
                        var dialogMessage = new DialogGeneralCustomButton(this, mesage, "ACEPTAR", actividadIntento, true);
                        dialogMessage.Show(FragmentManager, "dialogNoLogin");
                        return;
                    }
                    else
                    {
                        StartActivity(actividadIntento);
                        Finish();
                    }

                    if (dialog != null)
                    {
                        dialog.Dismiss();
                    }
                }
            }
            else
            {
                // Failure handling, in order. A null result shows selnoria_exception_catch. No
                // connection shows the same text under the dialog_sinInternet tag. mensaje
                // "Authentication01" shows the wrong-credentials text, and mensaje
                // "AEuthentication03" shows the unavailable text. Any other code shows nothing. An
                // exception inside, such as a null mensaje making Equals throw, shows the
                // wrong-credentials text.
                if (dialog != null)
                {
                    dialog.Dismiss();
                }

                if (objAuth == null)
                {
                    var dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                    dialogLogin.Show(FragmentManager, "dialogLogin");
                    return;
                }

                try
                {
                    bool existingInternetConnection = _networkUtility.existeConexionInternet(this);

                    if (!existingInternetConnection)
                    {
                        var dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                        dialogLogin.Show(FragmentManager, "dialog_sinInternet");
                        return;
                    }

                    if (objAuth != null && objAuth.mensaje.Equals("Authentication01"))
                    {
                        var dialogLogin = new DialogGeneralCustomButton(this, "Oops, verifica los datos ingresados.Tu usuario o contraseña son incorrectos", "CONTINUAR", null, true);
                        dialogLogin.Show(FragmentManager, "dialogLogin");
                        return;
                    }
                    else if (objAuth != null && objAuth.mensaje.Equals("AEuthentication03"))
                    {
                        var dialogLogin = new DialogGeneralCustomButton(this, "En estos momentos no estamos disponibles.", "CONTINUAR", null, true);
                        dialogLogin.Show(FragmentManager, "dialogLogin");

                    }
                }
                catch (Exception ea)
                {
                    var dialogLogin = new DialogGeneralCustomButton(this, "Oops, verifica los datos ingresados.Tu usuario o contraseña son incorrectos", "CONTINUAR", null, true);
                    dialogLogin.Show(FragmentManager, "dialogLogin");
                    return;
                }
            }
        }

        /// <summary>
        /// True while the password is masked. The first tap takes the else branch, sets it false
        /// and reveals the text; the next tap masks it again.
        /// </summary>
        private bool ver_pass = true;

        /// <summary>
        /// Switches the password field between PasswordTransformationMethod (masked) and
        /// HideReturnsTransformationMethod (plain text), keeping ver_pass in step with what is
        /// shown.
        /// </summary>
        private void imageVerPassword_Click(object sender, EventArgs e)
        {
            if (!ver_pass)
            {
                ver_pass = true;
                textContrasenaAuth.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                Log.Debug("ver_pass:", "true");
            }
            else
            {
                ver_pass = false;
                textContrasenaAuth.TransformationMethod = Android.Text.Method.HideReturnsTransformationMethod.Instance;
                Log.Debug("ver_pass:", "false");
            }
        }

        /// <summary>
        /// Handles the toolbar's navigation icon. FinishAffinity closes this activity and the ones
        /// below it with the same affinity in the task, then ActivityIntroduccion starts as the new
        /// screen.
        /// </summary>
        public void OnClick(View v)
        {
            this.FinishAffinity();
            Intent actividadIntento = new Intent(this, typeof(ActivityIntroduccion));
            StartActivity(actividadIntento);
            Finish();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Back first lets the base class finish this activity, then clears the rest of the task's
        /// affinity and opens ActivityIntroduccion, so Back never leads to screens that were open
        /// before login.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.FinishAffinity();
            StartActivity(new Intent(this, typeof(ActivityIntroduccion)));
            Finish();
        }

        /// <summary>
        /// Starts GCM registration for the signed-in user. CheckDevice and CheckManifest verify
        /// that the device and the manifest support GCM before Register is called with the sender
        /// id. The registration completes asynchronously through the GCM client, so this method
        /// returns before any id exists.
        /// </summary>
        private void registrarDispositivoEnHubNotification()
        {
            BroadcastReceiverPushNotification myReceiver = new BroadcastReceiverPushNotification();
            myReceiver._context = this;
            GcmClient.CheckDevice(this);
            GcmClient.CheckManifest(this);
            Log.Info("authlog_", "Registering...");
            GcmClient.Register(this, new string[] { "YOUR_GCM_SENDER_ID" });
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Dismisses the shared loading dialog whenever the activity pauses, so it is not left
        /// attached to a window that is going away. Any pending request still finishes and may show
        /// its own dialogs later.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            if (dialog != null)
            {
                dialog.Dismiss();
            }
            Log.Debug("authlog_OnPause", "OnPause_ActivityAutenticacion");
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Every result goes to the Facebook callback manager first, whatever its request code.
        /// Request code 0 is the Google resolution launched in ResolveSignInError. Ok reconnects
        /// the shared client unless it is already connecting. Any other result clears the sign-in
        /// flag, revokes access and disconnects, and shows the no-connection dialog when offline.
        /// In both cases mIntentInProgress is cleared so later failures can be resolved again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            mCallBackManager.OnActivityResult(requestCode, (int)resultCode, data);
            if (requestCode == 0)
            {
                if (resultCode == Result.Ok)
                {
                    if (!ConstantsConfigurationList.mGoogleApiClient.IsConnecting)
                    {
                        ConstantsConfigurationList.mGoogleApiClient.Connect();
                    }
                }
                else
                {
                    mSignInClicked = false;
                    if (PlusClass.AccountApi != null)
                    {
                        // RevokeAccessAndDisconnectAsync is started without waiting, so the
                        // revocation finishes after this method returns.
                        PlusClass.AccountApi.RevokeAccessAndDisconnectAsync(ConstantsConfigurationList.mGoogleApiClient);
                    }

                    bool existingInternetConnection = _networkUtility.existeConexionInternet(this);

                    if (!existingInternetConnection)
                    {
                        if (dialog.IsVisible())
                        {
                            dialog.Dismiss();
                        }
                        var dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                        dialogLogin.Show(FragmentManager, "dialog_sinInternet");
                    }
                }
                mIntentInProgress = false;
            }
        }

        /// <summary>
        /// Called once the shared Google client connects, whether right away or after a resolution;
        /// it then reads the profile and validates it with the server.
        /// </summary>
        public void OnConnected(Bundle connectionHint)
        {
            mSignInClicked = false;
            validDatosRedSocialGoogle();
        }

        /// <summary>
        /// Suspension of the Google connection is ignored; the client keeps whatever state the
        /// library leaves it in.
        /// </summary>
        public void OnConnectionSuspended(int cause)
        {
        }

        /// <summary>
        /// Failures arriving while a resolution screen is open are dropped. Otherwise the result is
        /// stored for ResolveSignInError, which launches its resolution or reads the profile if the
        /// client is already connected.
        /// </summary>
        public void OnConnectionFailed(ConnectionResult result)
        {
            if (!mIntentInProgress)
            {
                mConnectionResult = result;
                ResolveSignInError();
            }
        }

        /// <summary>
        /// Builds the shared Google client with the Plus API, profile and login scopes, and this
        /// activity as both connection and failure listener. The static field is overwritten, so
        /// any client built earlier is replaced. Connect is not called here.
        /// </summary>
        private void initBuilderLoginGoogle()
        {
            builder = null;
            builder = new GoogleApiClient.Builder(this);
            builder.AddConnectionCallbacks(this);
            builder.AddOnConnectionFailedListener(this);
            builder.AddApi(PlusClass.API);
            builder.AddScope(PlusClass.ScopePlusProfile);
            builder.AddScope(PlusClass.ScopePlusLogin);
            ConstantsConfigurationList.mGoogleApiClient = builder.Build();
        }

        /// <summary>
        /// Reads the current Google person and account email from the shared client and sends them
        /// as a DataRedSocialEntity to validTokenCorreoRedSocial. The reply in objAuth.mensaje
        /// decides the next step. SocialNetwork04 opens registration. SocialNetwork07 opens
        /// ActivityConfirmUserSocial1 with the profile as JSON. SocialNetwork08 signs in through
        /// validInfoDataUsuarioParaLogin. A null reply or null mensaje shows the generic error,
        /// other codes do nothing, and a null current person skips everything.
        /// </summary>
        private async void validDatosRedSocialGoogle()
        {
            if (PlusClass.PeopleApi.GetCurrentPerson(ConstantsConfigurationList.mGoogleApiClient) != null)
            {
                IPerson currentPerson = PlusClass.PeopleApi.GetCurrentPerson(ConstantsConfigurationList.mGoogleApiClient);
                String email = PlusClass.AccountApi.GetAccountName(ConstantsConfigurationList.mGoogleApiClient);
                // TipoRedSocial takes the Google value of Enumeradores.TipoRedSocial through
                // GetHashCode, which for an int-backed enum is the numeric value.
                objDataRedSocial = new DataRedSocialEntity()
                {
                    Id = currentPerson.Id,
                    Name = currentPerson.DisplayName,
                    Email = email,
                    TipoRedSocial = Enumeradores.TipoRedSocial.Google.GetHashCode(),
                };
                // The dialog is shown only if not already visible, since OnCompleted or another
                // caller may have opened the same instance.
                if (!dialog.IsVisible())
                {
                    dialog.Show();
                }
                objAuth = await RedesSocialesController.Instance.validTokenCorreoRedSocial(objDataRedSocial);

                Intent intent = null;
                dialog.Dismiss();
                if (objAuth != null)
                {
                    if (objAuth.mensaje != null)
                    {
                        if (objAuth.mensaje.Equals("SocialNetwork04"))
                        {
                            StartActivity(new Intent(this, typeof(ActivityRegistrarUsuario)));
                        }
                        else if (objAuth.mensaje.Equals("SocialNetwork07"))
                        {
                            intent = new Intent(this, typeof(ActivityConfirmUserSocial1));
                            // The whole profile travels as a JSON string under the key in
                            // ConstantsConfigurationList.intentRedSocial, serialized with
                            // Json.NET.
                            intent.PutExtra(ConstantsConfigurationList.intentRedSocial, JsonConvert.SerializeObject(objDataRedSocial));
                            StartActivity(intent);
                        }
                        else if (objAuth.mensaje.Equals("SocialNetwork08"))
                        {
                            // Sign-in continues with the objAuth field that the call above has
                            // just set.
                            this.validInfoDataUsuarioParaLogin();
                        }
                    }
                    else
                    {
                        var dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                        dialogLogin.Show(FragmentManager, "validRedSocial");
                    }
                }
                else
                {
                    var dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                    dialogLogin.Show(FragmentManager, "validRedSocial");
                }
            }
        }

        /// <summary>
        /// Completes a Google sign-in with the objAuth field. Both the user and the password of the
        /// stored record are the account's Settings.Id as text, or empty when Settings is null.
        /// Routing follows buttonIngresarAuth_Click without analytics, server message or the
        /// remember flag, and every navigation branch returns right after finishing.
        /// </summary>
        private void validInfoDataUsuarioParaLogin()
        {
            LoginEntityLocalDB objLogin = null;
            if ((objAuth != null && objAuth.login))
            {
                string username_ = objAuth.Settings != null ? objAuth.Settings.Id.ToString() : string.Empty;
                objLogin = new LoginEntityLocalDB() { Usuario = username_, Password = username_ };

                Intent actividadIntento;

                // Accounts without lines get the advisers chooser dialog and no session.
                if (objAuth != null && (objAuth.Lineas == null || objAuth.Lineas.Count <= 0))
                {
                    if (dialog.IsVisible())
                    {
                        dialog.Dismiss();
                    }
                    Android.Net.Uri uri = Android.Net.Uri.Parse(GetString(Resource.String.selnoria_asesores_url).ToString());
                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetData(uri);
                    Intent chooser = Intent.CreateChooser(intent, "Abrir con");

                    var dialogLoginFalse = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeUsuarioNoLogin), "ACEPTAR", chooser, false);
                    dialogLoginFalse.Show(FragmentManager, "dialogNoLogin");
                    return;
                }

                // A numberless line stops sign-in before anything is saved.
                List<MisLineasEntity> lineasSinNumero = objAuth.Lineas.Where(l => string.IsNullOrEmpty(l.Numero)).ToList();
                if (lineasSinNumero != null && lineasSinNumero.Count > 0)
                {
                    if (dialog != null)
                    {
                        dialog.Dismiss();
                    }

                    DialogGeneralCustomButton dialogLineSinNumero = new DialogGeneralCustomButton(this, GetString(Resource.String.mensajeLineaSinNumero), "ACEPTAR", null, true);
                    dialogLineSinNumero.Show(FragmentManager, "dialogNoLogin");
                    return;
                }

                // Background refreshes are posted to the UI thread and run after this method
                // returns.
                new Thread(new ThreadStart(() =>
                {
                    RunOnUiThread(() =>
                    {
                        MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave();
                    });
                })).Start();

                Log.Debug(TAG, "Cedula=" + objLogin.Usuario);

                Log.Debug(TAG, "Antes de getTimeSessionExpired()");

                new Thread(new ThreadStart(() =>
                {
                    RunOnUiThread(() =>
                    {
                        LoginController.Instance.getTimeSessionExpired();
                    });
                })).Start();

                Log.Debug(TAG, "Despues de getTimeSessionExpired()");

                new Thread(new ThreadStart(() =>
                {
                    Log.Debug("authlog_Error", "Antes de consumir No Maximo de Mensaje");
                    RunOnUiThread(() =>
                    {
                        MensajesController.Instance.getMaximoNumMensajesBakEnd();
                    });
                })).Start();

                Log.Debug("authlog_Error", "Instruccion despues de Hilo No Maximo de Mensaje");


                SessionLoginController.Instance.Contexto = this;
                SessionLoginController.Instance.startSessionTimer();

                Log.Debug("authlog_Error", "Antes de saveMiCuentaLocal(objAuth.Settings)");
                ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);

                Log.Debug("authlog_Error", "despues de saveMiCuentaLocal(objAuth.Settings)");


                // One line: favourite and selected flags, local save, push registration, then the
                // dashboard for the line type.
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
                    LoginEntityLocalDB objLoginAnterior = loginController.getLoginLocalDB();

                    loginController.saveLoginLocalDB(objLogin);
                    misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                    // The control record is created and GCM registration started, or the hub is
                    // re-registered when a RegistrationId exists.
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
                        registrarDispositivoEnHubNotification();
                    }
                    else if (!string.IsNullOrEmpty(control.RegistrationId))
                    {
                        ConstantsConfigurationList.UsuarioActual = objLogin.Usuario;
                        List<MisLineasEntity> lLineas = MisLineasController.Instance.getMisLineasLocal(ConstantsConfigurationList.UsuarioActual);
                        if (lLineas != null && lLineas.Count > 0)
                        {
                            List<string> lNumeroAsociados = lLineas.Select(l => !string.IsNullOrEmpty(l.Numero) ? l.Numero.Replace("-", string.Empty) : string.Empty).ToList();
                            MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                        }
                    }

                    // Same type-to-screen table as the other sign-in paths.
                    if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                    {
                        actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                    }
                    else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                    {
                        actividadIntento = new Intent(this, typeof(ActivityMiPlan));

                        actividadIntento.PutExtra("tipo_menu", objAuth.Lineas[0].IdTipoLinea);
                        actividadIntento.PutExtra("vista", "0");
                        actividadIntento.PutExtra("spinner", "1");
                    }
                    else if (Convert.ToInt32(objAuth.Lineas[0].IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                    {
                        actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                        actividadIntento.PutExtra("vista", "0");
                        actividadIntento.PutExtra("spinner", "1");
                    }
                    else
                    {
                        actividadIntento = new Intent(this, typeof(MainActivity));
                        actividadIntento.PutExtra("vista", "-2");
                        actividadIntento.PutExtra("spinner", "0");
                    }

                    if (dialog.IsVisible())
                    {
                        dialog.Dismiss();
                    }
                    StartActivity(actividadIntento);
                    Finish();

                    return;
                }
                else if (objAuth.Lineas.Count > 1)
                {
                    // Several lines: the local favourite is kept if the server still lists its
                    // number without dashes; otherwise the line picker opens.
                    List<MisLineasEntity> lineasRecordadas = misLineasController.getMisLineasLocal(objLogin.Usuario);
                    if (lineasRecordadas != null && lineasRecordadas.Count > 0)
                    {
                        MisLineasEntity lineaFavorita = lineasRecordadas.Where(s => s.Favorita).FirstOrDefault();
                        //Es Favorita y tiene que validar que sigan teniendo esa linea
                        if (lineaFavorita != null)
                        {
                            if (objAuth.Lineas.Find(l => l.Numero.Equals(lineaFavorita.Numero.Replace("-", string.Empty))) != null)
                            {
                                control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
                                if (control != null && !string.IsNullOrEmpty(control.RegistrationId))
                                {
                                    // The current user here comes from the user field's text.
                                    ConstantsConfigurationList.UsuarioActual = textCedulaAuth.Text;
                                    List<string> lNumeroAsociados = objAuth.Lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList();
                                    MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, lNumeroAsociados);
                                }

                                objLogin.LineaFavorita = lineaFavorita.Numero;
                                objLogin.LineaSeleccionada = lineaFavorita.Numero;
                                objLogin.Email = objAuth.Settings.Mail;

                                loginController.saveLoginLocalDB(objLogin);
                                // ToList forces the side-effecting Select calls, and
                                // clear-then-set leaves one favourite and one selected line.
                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                //Favorita
                                objAuth.Lineas.Select(l => { l.Favorita = false; return l; }).ToList();
                                //Seleccionada
                                objAuth.Lineas.Select(l => { l.Seleccionada = false; return l; }).ToList();

                                //Actualizando el Favorito
                                objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Favorita = true;
                                //Actualizando el Seleccionado
                                objAuth.Lineas.Where(s => s.Numero == lineaFavorita.Numero.Replace("-", string.Empty)).FirstOrDefault().Seleccionada = true;
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                //DashBoard
                                if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
                                {
                                    actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
                                    actividadIntento.PutExtra("vista", "-1");
                                    actividadIntento.PutExtra("spinner", "1");
                                }
                                else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.Postpago.GetHashCode())
                                {
                                    actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                    actividadIntento.PutExtra("vista", "-1");
                                    actividadIntento.PutExtra("spinner", "1");
                                }
                                else if (Convert.ToInt32(lineaFavorita.IdTipoLinea) == Enumeradores.TiposLinea.CuentaControl.GetHashCode())
                                {
                                    actividadIntento = new Intent(this, typeof(ActivityMiPlan));
                                    actividadIntento.PutExtra("vista", "-1");
                                    actividadIntento.PutExtra("spinner", "1");
                                }
                                else
                                {
                                    actividadIntento = new Intent(this, typeof(MainActivity));
                                    actividadIntento.PutExtra("vista", "-2");
                                    actividadIntento.PutExtra("spinner", "0");
                                }

                                if (dialog != null)
                                {
                                    dialog.Dismiss();
                                }
                                StartActivity(actividadIntento);
                                Finish();

                                return;
                            }
                            else
                            {
                                //Linea Favorita no se encuentra en Servicio del SGA y se vuelve a guardar en limpio
                                objLogin.LineaFavorita = string.Empty;
                                // The favourite disappeared, so the saved selections are blanked
                                // and ActivityMiCuenta2 opens with escojer_linea "1".
                                objLogin.LineaSeleccionada = string.Empty;
                                loginController.saveLoginLocalDB(objLogin);

                                objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                                misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);

                                actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                                actividadIntento.PutExtra("escojer_linea", "1");
                                actividadIntento.PutExtra("spinner", "0");

                                if (dialog != null)
                                {
                                    dialog.Dismiss();
                                }
                                StartActivity(actividadIntento);
                                Finish();

                                return;
                            }
                        }
                        else
                        {
                            //No se tiene linea favorita y se vuelve a guardar en limpio
                            objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                            misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                            objLogin.LineaFavorita = string.Empty;
                            objLogin.LineaSeleccionada = string.Empty;
                            loginController.saveLoginLocalDB(objLogin);

                            actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                            actividadIntento.PutExtra("escojer_linea", "1");
                            actividadIntento.PutExtra("spinner", "0");

                            if (dialog != null)
                            {
                                dialog.Dismiss();
                            }
                            StartActivity(actividadIntento);
                            Finish();

                            return;
                        }
                    }
                    else
                    {
                        // No local lines yet: save them and let the user choose.
                        objAuth.Lineas.Select(l => { l.Usuario = objLogin.Usuario; return l; }).ToList();
                        misLineasController.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
                        objLogin.LineaFavorita = string.Empty;
                        objLogin.LineaSeleccionada = string.Empty;
                        loginController.saveLoginLocalDB(objLogin);

                        actividadIntento = new Intent(this, typeof(ActivityMiCuenta2));
                        actividadIntento.PutExtra("escojer_linea", "1");
                        actividadIntento.PutExtra("spinner", "0");

                        if (dialog != null)
                        {
                            dialog.Dismiss();
                        }
                        StartActivity(actividadIntento);
                        Finish();

                        return;
                    }
                }
                else
                {
                    // Non-positive count: local lines are cleared and MainActivity opens with
                    // vista "-2".
                    loginController.saveLoginLocalDB(objLogin);
                    misLineasController.limpiarDatosMisLineasLocal(objLogin.Usuario);
                    actividadIntento = new Intent(this, typeof(MainActivity));
                    actividadIntento.PutExtra("vista", "-2");
                    actividadIntento.PutExtra("spinner", "0");

                    if (dialog != null)
                    {
                        dialog.Dismiss();
                    }
                    StartActivity(actividadIntento);
                    Finish();

                    return;
                }
            }
            else
            {
                // Failure handling matches buttonIngresarAuth_Click, but without a surrounding
                // try: a null result or no connection shows selnoria_exception_catch. The two
                // known mensaje codes get their own texts, and any other code shows nothing.
                if (dialog != null)
                {
                    dialog.Dismiss();
                }

                if (objAuth == null)
                {
                    var dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                    dialogLogin.Show(FragmentManager, "dialogLogin");
                    return;
                }

                bool existingInternetConnection = _networkUtility.existeConexionInternet(this);

                if (!existingInternetConnection)
                {
                    DialogGeneralCustomButton dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
                    dialogLogin.Show(this.FragmentManager, "dialog_sinInternet");
                    return;
                }

                if (objAuth != null && objAuth.mensaje.Equals("Authentication01"))
                {
                    var dialogLogin = new DialogGeneralCustomButton(this, "Oops, verifica los datos ingresados.Tu usuario o contraseña son incorrectos", "CONTINUAR", null, true);
                    dialogLogin.Show(this.FragmentManager, "dialogLogin");
                    return;
                }
                else if (objAuth != null && objAuth.mensaje.Equals("AEuthentication03"))
                {
                    var dialogLogin = new DialogGeneralCustomButton(this, "En estos momentos no estamos disponibles.", "CONTINUAR", null, true);
                    dialogLogin.Show(this.FragmentManager, "dialogLogin");
                }
            }
        }

        /// <summary>
        /// A cancelled login from the Facebook SDK button leaves the screen as it is.
        /// </summary>
        public void OnCancel()
        {
        }

        /// <summary>
        /// A Facebook SDK error logs out any Facebook session held by LoginManager and shows the
        /// generic exception text.
        /// </summary>
        public void OnError(FacebookException error)
        {
            if (LoginManager.Instance != null)
            {
                LoginManager.Instance.LogOut();
            }
            DialogGeneralCustomButton dialogLogin = new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "CONTINUAR", null, true);
            dialogLogin.Show(FragmentManager, "dialogLogin");
        }

        /// <summary>
        /// On a successful Facebook SDK login, the current access token, not the result argument,
        /// drives a Graph "me" request limited to id, name and email. ExecuteAsync returns at once,
        /// and the response arrives in OnCompleted.
        /// </summary>
        public void OnSuccess(Java.Lang.Object result)
        {
            Console.WriteLine(AccessToken.CurrentAccessToken.UserId);
            GraphRequest request = GraphRequest.NewMeRequest(AccessToken.CurrentAccessToken, this);
            Bundle parameters = new Bundle();
            parameters.PutString("fields", "id,name,email");
            request.Parameters = parameters;
            request.ExecuteAsync();
        }

        /// <summary>
        /// Receives the Graph "me" response. A null JSON object triggers a click on the hidden
        /// LoginButton, which starts the Facebook login again. Otherwise the loading dialog is made
        /// visible and the JSON is read into a FacebookResult.
        /// </summary>
        public void OnCompleted(Org.Json.JSONObject json, GraphResponse response)
        {
            if (json == null)
            {
                buttonFace.PerformClick();
                return;
            }

            if (!dialog.IsVisible())
            {
                dialog.Show();
            }

            FacebookResult userFace = JsonConvert.DeserializeObject<FacebookResult>(json.ToString());
        }

        /// <summary>
        /// Watches every navigation of the Google sign-in WebView. When the callback address with
        /// an authorization code appears, it exchanges the code for an access token and opens
        /// ActivitySMSAuth with it. The Context passed in is the activity, used to start that
        /// screen.
        /// </summary>
        private class GooglePlusWebClient : WebViewClient
        {
            private Context context;

            public GooglePlusWebClient(Context context)
            {
                this.context = context;
            }

            /// <summary>
            /// The URL is split on '?' and '&amp;', and the value after '=' of any part containing
            /// "code", in any case, is unescaped. A later match overwrites an earlier one. For
            /// example, "...GoogleLoginCallback?state=%2Fprofile&amp;code=4%2Fabc" gives the parts
            /// "state=%2Fprofile" and "code=4%2Fabc", so code is "4/abc". A matching part without
            /// '=' throws IndexOutOfRange, which the empty catch skips.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                String code = null;

                if (url.Contains("ingreso/GoogleLoginCallback"))
                {
                    String[] pars = url.Split('?', '&');
                    if (pars.Length > 1)
                    {
                        foreach (String par in pars)
                        {
                            try
                            {
                                if (par.ToLower().Contains("code"))
                                {
                                    code = Uri.UnescapeDataString(par.Split('=')[1]);
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }
                }

                // Without a code the WebView loads the URL itself. The method still returns true,
                // so every navigation is handled through this method.
                if (code == null)
                {
                    view.LoadUrl(url);
                }
                else
                {
                    string tokenUrl = ConstantsConfigurationList.ENDPOINT_GOOGLE_TOKEN;
                    string callbackURL = "https://selfcare.example/ingreso/GoogleLoginCallback";
                    // Standard authorization-code exchange: the form carries the code, client id,
                    // client secret, the same redirect URI used in the authorization request, and
                    // grant_type authorization_code.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("code", code),
                        new KeyValuePair<string, string>("client_id", "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com"),
                        new KeyValuePair<string, string>("client_secret", "YOUR_GOOGLE_CLIENT_SECRET"),
                        new KeyValuePair<string, string>("redirect_uri", callbackURL),
                        new KeyValuePair<string, string>("grant_type", "authorization_code"),
                    });
                    // Both .Result calls block until the token endpoint answers and the body is
                    // read, so the calling thread (the WebView's UI thread) waits for the whole
                    // exchange.
                    string respuesta = new HttpClient()
                            .PostAsync(tokenUrl, formContent)
                            .Result.Content.ReadAsStringAsync().Result;

                    var anon = new { access_token = "" };

                    // Json.NET maps only access_token from the response onto the anonymous
                    // template; other fields in the body are ignored.
                    var tokenGoogle = JsonConvert.DeserializeAnonymousType(respuesta, anon);
                    view.Visibility = Android.Views.ViewStates.Gone;
                    // The token gets the "Google-" prefix, the WebView is hidden, and
                    // ActivitySMSAuth starts with the token as its "Token" extra.
                    string Token = "Google-" + tokenGoogle.access_token;

                    Intent ActividadIntento = new Intent(context, typeof(ActivitySMSAuth));
                    ActividadIntento.PutExtra("Token", Token);
                    context.StartActivity(ActividadIntento);
                }
                return true;
            }
        }
    }
}
