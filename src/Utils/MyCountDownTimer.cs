using System.Security.Cryptography;
using System.Net.Http;
using Android.Content;
using Android.Util;
using Newtonsoft.Json;
using Android.OS;
using PrivoTec.Fragments;
using PrivoTec.ConstantsConfiguration;
using Android.Text;
using Android.App;
using Android.Text.Style;
using Android.Content.Res;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Gms.Plus;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Xamarin.Auth;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;


namespace PrivoTec.Utils
{
    /// <summary>
    ///  Clase para el manejo del tiempo de sesion
    ///  recibe los dos parametros startTime y interval que se envian
    /// </summary>

	public class MyCountDownTimer : CountDownTimer
    {
		private Context _context;
		private bool _showDialog;

		public Context Contexto {
			get {
				return _context;
			}
			set {
				_context = value;
			}
		}

		public bool ShowDialog {
			get {
				return _showDialog;
			}
			set
			{
				_showDialog = value;
			}
		}

		/// <summary>
		/// Set to true only in OnFinish; nothing in this class resets it to false.
		/// </summary>
		public bool SessionExpired { get; set; } 

		//constructor con el tiempo total y el intervalo
		public MyCountDownTimer(long startTime, long interval): base (startTime, interval)
        {
			// The dialog is off by default, so a screen must turn ShowDialog on and set Contexto
			// before expiry for the user to see anything.
			_showDialog = false;
			Android.Util.Log.Debug ("jdoe_time_register", "Time Register_expired: " + startTime.ToString ());
        }
			
        //funcion a ejecutar cuando termina el conteo de tiempo
        public override void OnFinish()
        {
			// The flag is set before the dialog is shown, so code that polls SessionExpired sees
			// expiry even when no dialog appears.
			SessionExpired = true;
			Android.Util.Log.Debug ("jdoe_onFinish", "Expiro la sesion...");

			// When ShowDialog is true, Contexto must be a live ActionBarActivity. A finished
			// activity or a different type makes the cast or Show fail at expiry.
			if (_showDialog) {
				new DialogSessionTimeOut (_context, "Tu sesión ha expirado,\n por favor ingresa de nuevo\n con tus datos", "CONTINUAR")
					.Show (((ActionBarActivity)_context).FragmentManager, "cerrar_sesion");
			}

        }

        //funcion a ejecutar cuando el tiempo de conteo ocurre el tiempo de intervalo
		public override void OnTick(long millisUntilFinished)
        {
            
        }
    }
}
