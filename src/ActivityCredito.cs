/*
 * Shows a credit screen as a web page inside a WebView, built from values passed in the starting
 * Intent. OnCreate reads those extras, sets up the toolbar, and gives the page a JavaScript bridge
 * under the name "CSharp". It then builds a query string from the account data and loads it. The
 * nested web client shows a loading dialog while each page loads and restarts the shared session
 * timer. Both the toolbar arrow and the back button use the "volver" extra to choose which screen
 * to reopen before this one finishes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using PrivoTec.Fragments;
using Newtonsoft.Json;
using System.Resources;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Android.Views.InputMethods;
using Android.Util;
using PrivoTec.Utils;
using PrivoTec.ConstantsConfiguration;


namespace PrivoTec
{
    /// <summary>
    /// Clase que representa la funcion de credito
    /// </summary>
    [Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA",
              ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActivityCredito : ActionBarActivity, View.IOnClickListener
    {

        /// <summary>
        /// Declaracion de web view.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar mToolbar;
        /// <summary>
        /// Hosts the credit page. It is created in OnCreate, so it must not be used before that.
        /// </summary>
        private WebView web_view;
		/// <summary>
		/// Return target read from the "volver" extra. It is only compared against "view_factura"
		/// and "view_recarga"; any other value just closes this screen.
		/// </summary>
		string volver;

		private Typeface fontSemibol;
		private Typeface fontOswaldRegular;
		private Typeface fontLight;

        private Entity.MiCuentaEntity objMiCuenta;
        private LoginEntityLocalDB objLogin;

        /// <summary>
        /// Metodo creador principal de la clase.
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LayoutActivityCredito);

            // The session controller is shared by all screens, so it is pointed at this activity
            // before its timer is restarted.
            SessionLoginController.Instance.Contexto = this;
            SessionLoginController.Instance.restartSessionTimer();

            String descripcion = Intent.GetStringExtra("descripcion");
            String valor = Intent.GetStringExtra("valor");
            String linea = Intent.GetStringExtra("linea");
            int IdTipoLinea = Intent.GetIntExtra("idTipoLinea", 0);
            
            // An empty string is passed when the extra is missing. A null result sends the URL
            // building below into its first branch.
            objMiCuenta = JsonConvert.DeserializeObject<MiCuentaEntity>(Intent.GetStringExtra("objMiCuenta") ?? string.Empty);

            //Toolbar will now take on default actionbar characteristics
		    mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(mToolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.atras);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            // Routes the toolbar's up arrow to OnClick, which is why this class implements
            // View.IOnClickListener.
            mToolbar.SetNavigationOnClickListener(this);

            SessionLoginController.Instance.restartSessionTimer();


		    volver = Intent.GetStringExtra ("volver");


            web_view = FindViewById<WebView>(Resource.Id.wv_credito);
            web_view.SetWebViewClient(new SelnoriaWebClient (this));
            web_view.Settings.JavaScriptEnabled = true;
            // Page JavaScript can reach this bridge object as "CSharp". It receives the amount,
            // line type, line and return target read above.
            web_view.AddJavascriptInterface(new CreditoInterface(this, this.FragmentManager, valor, IdTipoLinea, linea, volver), "CSharp");

            objLogin = PrivoTec.Entity.LoginController.Instance.getLoginLocalDB();
            string urlRequestParameters = string.Empty;
            // Without account data, only the description and amount come from the Intent. The
            // name, phone and id fields are left empty, and the email gets a fixed fallback
            // address.
            if (objMiCuenta == null)
            {
                urlRequestParameters = string.Format("{0}?descripcion={1}&valor={2}&fullName={3}&emailAddress={4}&contactPhone={5}&dniNumber={6}",
                                                       ConstantsConfigurationList.URL_CREDITO,
                                                       EncodeQueryValue(descripcion),
                                                       EncodeQueryValue(valor),
                                                       string.Empty,
                                                       "test@mail.example",
                                                       string.Empty,
                                                       string.Empty);

            }
            else
            {
                // Each account value is escaped. The email falls back to the same fixed address
                // when it is empty, and the id comes from the local login's Usuario, or is empty
                // when there is no login.
                urlRequestParameters = string.Format("{0}?descripcion={1}&valor={2}&fullName={3}&emailAddress={4}&contactPhone={5}&dniNumber={6}",
                                                       ConstantsConfigurationList.URL_CREDITO,
                                                       EncodeQueryValue(descripcion),
                                                       EncodeQueryValue(valor),
                                                       EncodeQueryValue(objMiCuenta.Nombre),
                                                       EncodeQueryValue(!string.IsNullOrEmpty(objMiCuenta.Mail) ? objMiCuenta.Mail : "test@mail.example"),
                                                       EncodeQueryValue(objMiCuenta.Telefono),
                                                       EncodeQueryValue(objLogin != null ? objLogin.Usuario : string.Empty));

            }
            
            Android.Util.Log.Debug("devlog_Url_credito", urlRequestParameters);
            GeneralsFunctions.WriteLog("ActivityCredito url_al_WebView=" + urlRequestParameters);
            // The finished URL is also written to the debug log and the general log before it
            // loads.
            web_view.LoadUrl(urlRequestParameters);


		}

        /// <summary>
        /// Turns null or empty input into an empty string, so no "null" text reaches the URL. Other
        /// input is percent-escaped; for example, "a b&amp;c" becomes "a%20b%26c", so an ampersand
        /// cannot start a new parameter.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
        }

		/// <summary>
		/// Metodo que obtiene el click de la tool bar cuando toca la flecha atras
		/// </summary>
		/// <param name="v">View.</param>
		public void OnClick (View v)
		{
			// Reopens the invoice or recharge screen based on volver, then always finishes this
			// activity.
			if (this.volver.Equals ("view_factura")) {
				this.StartActivity (new Intent (this, typeof(ActivityMiFactura)));
			} else if (this.volver.Equals ("view_recarga")) {
				this.StartActivity (new Intent (this,typeof(ActivityRecarga)));
			}
			this.Finish ();
		}

        /// <summary>
        /// Metodo que sobreescribe el evento del boton back de android
        /// </summary>
        /// 
        public override void OnBackPressed()
        {
            // The base back handling runs first, and then the same volver-based routing as OnClick
            // is applied.
            base.OnBackPressed();
            if (this.volver.Equals("view_factura"))
            {
                this.StartActivity(new Intent(this, typeof(ActivityMiFactura)));
            }
            else if (this.volver.Equals("view_recarga"))
            {
                this.StartActivity(new Intent(this, typeof(ActivityRecarga)));
            }
            this.Finish();

        }

        protected override void OnPause()
        {
            base.OnPause();
            Android.Util.Log.Debug("devlog_OnPause", "OnPause_Credito");
            // Turns off the session dialog while this screen is not in the foreground.
            SessionLoginController.Instance.ShowDialog = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            Android.Util.Log.Debug("devlog_OnResume", "OnResume_Credito");
            // On return to the foreground, an expired session shows its dialog now. Otherwise,
            // dialogs are enabled again.
            if (SessionLoginController.Instance.SessionExpired)
            {
                SessionLoginController.Instance.showDialogSessionExpired();
            }else
            {
                SessionLoginController.Instance.ShowDialog = true;
            }
        }

        /// <summary>
        /// One instance is tied to one activity and owns one loading dialog, which is reused for
        /// every page load.
        /// </summary>
        public class SelnoriaWebClient: WebViewClient
        {
            private DialogCargando dialog;
            private ActionBarActivity _context;
            public  SelnoriaWebClient(ActionBarActivity context)
            {
                _context = context;
                dialog = new DialogCargando (context);
            }

            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                // Sets a fixed mobile user-agent string before each page load.
                view.Settings.UserAgentString = "Mozilla/5.0 (Linux; Android 4.4.4; XT1040 Build/KXB21.14-L1.56-1) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/33.0.0.0 Mobile Safari/537.36";

                SessionLoginController.Instance.Contexto = _context;
                SessionLoginController.Instance.restartSessionTimer();
                // Shows the dialog only if it is hidden, so redirects that start several loads do
                // not open it twice.
                if (!dialog.IsVisible())
                {
                    dialog.Show();
                }
                base.OnPageStarted(view,url, favicon);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                Android.Util.Log.Debug("devlog_webView", "Entro en evento OnPage_Finished");
                // Dismisses the dialog only if it is visible, so extra finish events are harmless.
                if (dialog.IsVisible())
                {
                    dialog.Dismiss();
                }
                base.OnPageFinished(view,url);
            }
        }
    }
}
