/*
 * Confirms by SMS a user who entered through a social network, then stores the session locally and
 * opens the line screen. OnCreate reads the "Token" extra and the device id. The send button asks
 * the service for a code for the typed line, and only a successful answer reveals the code field
 * and the verify button. Verify sends the line, the code, the device id and the network token. A
 * response with a logged-in client that has lines hands off to Ingresar, which saves login, lines
 * and account before replacing the task with the next screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;

namespace PrivoTec
{
	/// <summary>
	/// Confirmación por SMS de quien ingresó con una red social (extra "Token": "Red-token"): la línea a
	/// confirmar recibe un código; el código correcto enlaza el dispositivo con la red social e ingresa.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivitySMSAuth : ActionBarActivity
	{
		EditText textSMSAuthLinea;
		EditText textSMSAuthCodigo;
		Button buttonSMSAuthVerificar;
		DialogCargando dialog;
		string redSocial;
		string token;
		string deviceId;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.LayoutSMSAuth);
			CustomTypeFace.Contexto = this;
			dialog = new DialogCargando(this);

			// Splitting with a limit of 2 keeps any later hyphens inside the token: "Google-ab-cd"
			// gives network "Google" and token "ab-cd". A missing extra becomes an empty string,
			// so both parts are empty and TokenDe returns null for every network.
			string[] partes = (Intent.GetStringExtra("Token") ?? string.Empty).Split(new char[] { '-' }, 2);
			redSocial = partes[0];
			token = partes.Length > 1 ? partes[1] : string.Empty;
			deviceId = ((TelephonyManager)GetSystemService(Context.TelephonyService)).DeviceId;

			textSMSAuthLinea = FindViewById<EditText>(Resource.Id.textSMSAuthLinea);
			textSMSAuthCodigo = FindViewById<EditText>(Resource.Id.textSMSAuthCodigo);
			buttonSMSAuthVerificar = FindViewById<Button>(Resource.Id.buttonSMSAuthVerificar);
			FindViewById<Button>(Resource.Id.buttonSMSAuthEnviar).Click += ButtonSMSAuthEnviar_Click;
			buttonSMSAuthVerificar.Click += ButtonSMSAuthVerificar_Click;
		}

		/// <summary>
		/// Returns the token only for the network named in the extra, so at most one of the three
		/// token fields in each request is filled and the rest are null. The comparison is
		/// case-sensitive.
		/// </summary>
		string TokenDe(string red)
		{
			return red.Equals(redSocial) ? token : null;
		}

		void Mensaje(int mensaje)
		{
			new DialogGeneralCustomButton(this, GetString(mensaje), "ACEPTAR", null, true).Show(FragmentManager, "dialogSMSAuth");
		}

		async void ButtonSMSAuthEnviar_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(textSMSAuthLinea.Text.Trim()))
			{
				Mensaje(Resource.String.msg_linea_vacia);
				return;
			}
			GetSMSRequest solicitud = new GetSMSRequest() { linea = textSMSAuthLinea.Text.Trim(), deviceId = deviceId, tokenFacebook = TokenDe("Facebook"), tokenTwitter = TokenDe("Twitter"), tokenGoogle = TokenDe("Google") };
			dialog.Show();
			GetSMSResponse respuesta = await SMSAuthManager.Instance.GetSMS(solicitud);
			dialog.Dismiss();

			// A null response shows the service error, and a response with no linea shows that the
			// line is not registered. Any other response means the code was sent. Only that case
			// makes the verify controls visible, so verifying is reachable only after a successful
			// send.
			if (respuesta == null)
				Mensaje(Resource.String.login_error_service);
			else if (string.IsNullOrEmpty(respuesta.linea))
				Mensaje(Resource.String.msg_linea_no_registrada);
			else
			{
				textSMSAuthCodigo.Visibility = ViewStates.Visible;
				buttonSMSAuthVerificar.Visibility = ViewStates.Visible;
				Mensaje(Resource.String.msg_codigo_enviado);
			}
		}

		async void ButtonSMSAuthVerificar_Click(object sender, EventArgs e)
		{
			VerifySMSRequest solicitud = new VerifySMSRequest() { linea = textSMSAuthLinea.Text.Trim(), deviceId = deviceId, codigo = textSMSAuthCodigo.Text.Trim(), tokenFacebook = TokenDe("Facebook"), tokenTwitter = TokenDe("Twitter"), tokenGoogle = TokenDe("Google") };
			dialog.Show();
			VerifySMSResponse respuesta = await SMSAuthManager.Instance.VerifySMS(solicitud);
			dialog.Dismiss();

			// Sign-in needs a client flagged login with at least one line. Otherwise the response
			// code "SocialNetwork06" picks the wrong-code message, and every other outcome,
			// including a null response, shows the generic service error.
			if (respuesta != null && respuesta.cliente != null && respuesta.cliente.login && respuesta.cliente.Lineas != null && respuesta.cliente.Lineas.Count > 0)
				Ingresar(respuesta.cliente);
			else if (respuesta != null && respuesta.respuesta != null && "SocialNetwork06".Equals(respuesta.respuesta.Codigo))
				Mensaje(Resource.String.msg_red_social_codigo_incorrecto);
			else
				Mensaje(Resource.String.login_error_service);
		}

		/// <summary>
		/// Guarda el login y las lineas como el login de ActivityAutenticacion y abre el tablero de la
		/// linea, o la escogencia de linea cuando hay varias.
		/// </summary>
		void Ingresar(LoginEntity objAuth)
		{
			// The account Id is stored as both the user and the password of the local login.
			LoginEntityLocalDB objLogin = new LoginEntityLocalDB() { Usuario = objAuth.Settings.Id, Password = objAuth.Settings.Id, Email = objAuth.Settings.Mail };
			// Only a lone line is marked favorite and selected. With two or more lines, linea
			// stays null and the user is sent to choose one.
			MisLineasEntity linea = objAuth.Lineas.Count == 1 ? objAuth.Lineas[0] : null;
			if (linea != null)
			{
				linea.Favorita = true;
				linea.Seleccionada = true;
				objLogin.LineaFavorita = linea.Numero;
				objLogin.LineaSeleccionada = linea.Numero;
			}
			// Each line is tagged with the user before saving, so saveMisLineas stores all of them
			// under that user.
			objAuth.Lineas.ForEach(l => l.Usuario = objLogin.Usuario);
			LoginController.Instance.saveLoginLocalDB(objLogin);
			MisLineasController.Instance.saveMisLineas(objLogin.Usuario, objAuth.Lineas);
			ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(objAuth.Settings);
			MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave();
			LoginController.Instance.getTimeSessionExpired();
			MensajesController.Instance.getMaximoNumMensajesBakEnd();
			SessionLoginController.Instance.Contexto = this;
			SessionLoginController.Instance.startSessionTimer();

			// With no single line, the next screen is ActivityMiCuenta2 with escojer_linea "1". A
			// line whose numeric type id equals Prepago opens ActivityMiPrepago without extras.
			// Any other type opens ActivityMiPlan with its type id as tipo_menu.
			Intent vista;
			if (linea == null)
			{
				vista = new Intent(this, typeof(ActivityMiCuenta2));
				vista.PutExtra("escojer_linea", "1");
				vista.PutExtra("spinner", "0");
			}
			else if (Convert.ToInt32(linea.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
			{
				vista = new Intent(this, typeof(ActivityMiPrepago));
			}
			else
			{
				vista = new Intent(this, typeof(ActivityMiPlan));
				vista.PutExtra("tipo_menu", linea.IdTipoLinea);
				vista.PutExtra("vista", "0");
				vista.PutExtra("spinner", "1");
			}
			// FinishAffinity closes this activity and those below it in the task before the
			// destination starts, so Back doesn't return to this flow.
			FinishAffinity();
			StartActivity(vista);
		}
	}
}
