/*
 * First step of confirming a social network account. The account data arrives as JSON in the
 * intentRedSocial extra and prefills the line field. The button requests an SMS code for the line
 * typed, and the response code picks what happens next. Only a success passes the data, now
 * holding that line, to the second step together with the REST token and the registration extra.
 * That step then replaces this screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Newtonsoft.Json;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.RESTSecurity;
using PrivoTec.Utils;

namespace PrivoTec
{
	/// <summary>
	/// Primer paso de la confirmación de una cuenta social (extra intentRedSocial): la línea de la cuenta,
	/// a la que se envía el código SMS que ActivityConfirmUserSocial2 valida.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityConfirmUserSocial1 : ActionBarActivity
	{
		DataRedSocialEntity objDataRedSocial;
		EditText textSocial1Linea;
		DialogCargando dialog;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.LayoutConfirmSocial1);
			CustomTypeFace.Contexto = this;
			dialog = new DialogCargando(this);

			// A missing extra is replaced by the string "null", which deserializes to null, so an
			// empty DataRedSocialEntity is used and the deserializer never receives a null string.
			objDataRedSocial = JsonConvert.DeserializeObject<DataRedSocialEntity>(Intent.GetStringExtra(ConstantsConfigurationList.intentRedSocial) ?? "null") ?? new DataRedSocialEntity();
			textSocial1Linea = FindViewById<EditText>(Resource.Id.textSocial1Linea);
			textSocial1Linea.Text = objDataRedSocial.Linea;
			FindViewById<Button>(Resource.Id.buttonSocial1Continuar).Click += ButtonSocial1Continuar_Click;
		}

		async void ButtonSocial1Continuar_Click(object sender, EventArgs e)
		{
			// The input is trimmed first, so a line of only spaces counts as empty and no request
			// is sent.
			string linea = textSocial1Linea.Text.Trim();
			if (string.IsNullOrEmpty(linea))
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.msg_linea_vacia), "ACEPTAR", null, true).Show(FragmentManager, "validRedSocial");
				return;
			}

			dialog.Show();
			MensajesAppEntity objMensaje = await RedesSocialesController.Instance.enviarCodigoPorSMSNuevamente(linea);
			// The loading dialog is dismissed before the response is examined, whatever the
			// outcome.
			dialog.Dismiss();

			// SocialNetwork01 is the only code that moves on. SocialNetwork02 shows the
			// too-many-codes message and SocialNetwork03 the unregistered-line message. A null
			// response or any other code shows the generic service error, and all three keep the
			// user on this step.
			if (objMensaje != null && "SocialNetwork01".Equals(objMensaje.Codigo))
			{
				// The line typed here overwrites the one that arrived in the extra before the data
				// is serialized for the next step.
				objDataRedSocial.Linea = linea;
				Intent vista = new Intent(this, typeof(Views.ActivityConfirmUserSocial2));
				vista.PutExtra(ConstantsConfigurationList.intentRedSocial, JsonConvert.SerializeObject(objDataRedSocial));
				vista.PutExtra("tokenREST", TransportSecurityManager.Instance.tokenAuth);
				vista.PutExtra(ConstantsConfigurationList.intentRegistroRedSocial, Intent.GetStringExtra(ConstantsConfigurationList.intentRegistroRedSocial));
				StartActivity(vista);
				// Finishing removes this step from the back stack, so back from the second step
				// does not return here.
				Finish();
			}
			else if (objMensaje != null && "SocialNetwork02".Equals(objMensaje.Codigo))
				new DialogGeneralCustomButton(this, GetString(Resource.String.msg_red_social_exceso_codigo), "CONTINUAR", null, true).Show(FragmentManager, "validRedSocial");
			else if (objMensaje != null && "SocialNetwork03".Equals(objMensaje.Codigo))
				new DialogGeneralCustomButton(this, GetString(Resource.String.msg_linea_no_registrada), "ACEPTAR", null, true).Show(FragmentManager, "validRedSocial");
			else
				new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true).Show(FragmentManager, "validRedSocial");
		}
	}
}
