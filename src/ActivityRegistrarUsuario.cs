/*
 * Registers a new user. OnCreate binds the form, fills the document-type spinner, pre-fills names
 * and email from social-network data passed in the intent, and loads the terms text.
 * ButtonRegistrar_Click collects the form, stops at the first failed check with a dialog,
 * otherwise sends it to RegistroUsuarioController and maps the answer code to a message. Unlike
 * the other screens it extends ActionBarActivity and sets its own layout, and back always leads to
 * ActivityAutenticacion.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Newtonsoft.Json;
using PrivoTec.Adapters;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;

namespace PrivoTec
{
	/// <summary>
	/// Registro de un usuario nuevo: nombres, apellidos, documento, correo, contraseña y la aceptación de los
	/// términos del servicio. Los datos de la red social (intentRegistroRedSocial o intentRedSocial) llenan
	/// los campos que traen.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityRegistrarUsuario : ActionBarActivity
	{
		EditText textNombres;
		EditText textPrimerApellido;
		EditText textSegundoApellido;
		EditText textNumeroDocumento;
		EditText textEmail;
		EditText textPassword;
		EditText textConfirmPassword;
		Spinner spinnerTipoDocumento;
		SpinnerTipoDocumentoAdapter adapterTipoDocumento;
		CheckBox checkTerminos;
		DialogCargando dialog;

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.LayoutRegistrarUsuario);
			// Contexto is set through the type name, so it is shared by every screen; this one
			// points it at itself right after its layout is set.
			CustomTypeFace.Contexto = this;
			dialog = new DialogCargando(this);

			textNombres = FindViewById<EditText>(Resource.Id.textRegistroNombres);
			textPrimerApellido = FindViewById<EditText>(Resource.Id.textRegistroPrimerApellido);
			textSegundoApellido = FindViewById<EditText>(Resource.Id.textRegistroSegundoApellido);
			textNumeroDocumento = FindViewById<EditText>(Resource.Id.textRegistroNumeroDocumento);
			textEmail = FindViewById<EditText>(Resource.Id.textRegistroEmail);
			textPassword = FindViewById<EditText>(Resource.Id.textRegistroPassword);
			textConfirmPassword = FindViewById<EditText>(Resource.Id.textRegistroConfirmPassword);
			spinnerTipoDocumento = FindViewById<Spinner>(Resource.Id.spinnerRegistroTipoDocumento);
			checkTerminos = FindViewById<CheckBox>(Resource.Id.checkRegistroTerminos);
			FindViewById<Button>(Resource.Id.buttonRegistrar).Click += ButtonRegistrar_Click;

			adapterTipoDocumento = new SpinnerTipoDocumentoAdapter(this, 0, TipoDocumentoController.Instance.getTipoDocumento());
			spinnerTipoDocumento.Adapter = adapterTipoDocumento;

			string social = Intent.GetStringExtra(ConstantsConfigurationList.intentRegistroRedSocial);
			// The intentRegistroRedSocial extra is read first; when it is missing, empty or the
			// text "null", intentRedSocial is used instead, and if that is missing too the literal
			// "null" is deserialized, giving a null object and no pre-fill.
			DataRedSocialEntity objDataRedSocial = JsonConvert.DeserializeObject<DataRedSocialEntity>(string.IsNullOrEmpty(social) || social == "null" ? Intent.GetStringExtra(ConstantsConfigurationList.intentRedSocial) ?? "null" : social);
			if (objDataRedSocial != null)
			{
				textNombres.Text = objDataRedSocial.Name;
				textPrimerApellido.Text = objDataRedSocial.LastName;
				textEmail.Text = objDataRedSocial.Email;
			}

			TerminosyCondicionesEntity terminos = await RegistroUsuarioController.Instance.getTerminosyCondiciones(Enumeradores.UrlTerminosyCondiciones.VistaTerminos);
			// Without terms the label keeps the layout's text; otherwise the title and four
			// paragraphs are joined one per line.
			if (terminos != null)
			{
				FindViewById<TextView>(Resource.Id.labelRegistroTerminos).Text = string.Join("\n", terminos.Titulo, terminos.Parrafo1, terminos.Parrafo2, terminos.Parrafo3, terminos.Parrafo4);
			}
		}

		async void ButtonRegistrar_Click(object sender, EventArgs e)
		{
			// Names, document number and email are trimmed, while both passwords are taken exactly
			// as typed. For TipoDocumento, an empty adapter gives null, which fails the empty
			// check below; a selected position of -1 is raised to 0, so the first type is used.
			RegUserActivityEntity registro = new RegUserActivityEntity()
			{
				Nombres = textNombres.Text.Trim(),
				PrimerApellido = textPrimerApellido.Text.Trim(),
				SegundoApellido = textSegundoApellido.Text.Trim(),
				TipoDocumento = adapterTipoDocumento.Count > 0 ? adapterTipoDocumento.GetItemAtPosition(Math.Max(spinnerTipoDocumento.SelectedItemPosition, 0)).Id.ToString() : null,
				NumeroDocumento = textNumeroDocumento.Text.Trim(),
				Email = textEmail.Text.Trim(),
				Password = textPassword.Text,
				ConfirmPassword = textConfirmPassword.Text,
				TerminosyCondiciones = checkTerminos.Checked
			};

			// Zero means every check passed, since resource ids are nonzero; the checks run in
			// order and only the first failure sets mensaje. SegundoApellido is the one optional
			// field.
			int mensaje = 0;
			if (string.IsNullOrEmpty(registro.Nombres) || string.IsNullOrEmpty(registro.PrimerApellido) || string.IsNullOrEmpty(registro.TipoDocumento) || string.IsNullOrEmpty(registro.NumeroDocumento) || string.IsNullOrEmpty(registro.Email) || string.IsNullOrEmpty(registro.Password) || string.IsNullOrEmpty(registro.ConfirmPassword))
				mensaje = Resource.String.msg_registro_campos_vacios;
			else if (!GeneralsFunctions.IsValildEmailAddress(registro.Email))
				mensaje = Resource.String.msg_registro_correo_invalido;
			else if (!registro.Password.Equals(registro.ConfirmPassword))
				mensaje = Resource.String.msg_registro_claves_diferentes;
			else if (!registro.TerminosyCondiciones)
				mensaje = Resource.String.msg_registro_terminos;
			if (mensaje != 0)
			{
				new DialogGeneralCustomButton(this, GetString(mensaje), "ACEPTAR", null, true).Show(FragmentManager, "dialogRegistro");
				return;
			}

			dialog.Show();
			MensajesAppEntity respuesta = await RegistroUsuarioController.Instance.registrarUsuario(registro);
			dialog.Dismiss();

			// "Registro00" means the account was created and the dialog carries an intent to
			// ActivityAutenticacion; "Registro01" means the document is already registered; any
			// other code or a null answer shows the service error with "CONTINUAR".
			if (respuesta != null && "Registro00".Equals(respuesta.Codigo))
				new DialogGeneralCustomButton(this, GetString(Resource.String.msg_registro_exitoso), "ACEPTAR", new Intent(this, typeof(ActivityAutenticacion)), true).Show(FragmentManager, "dialogRegistro");
			else if (respuesta != null && "Registro01".Equals(respuesta.Codigo))
				new DialogGeneralCustomButton(this, GetString(Resource.String.msg_registro_documento_existe), "ACEPTAR", null, true).Show(FragmentManager, "dialogRegistro");
			else
				new DialogGeneralCustomButton(this, GetString(Resource.String.login_error_service), "CONTINUAR", null, true).Show(FragmentManager, "dialogRegistro");
		}

		public override void OnBackPressed()
		{
			// Back never returns to the previous screen: it always opens ActivityAutenticacion and
			// closes this one.
			StartActivity(new Intent(this, typeof(ActivityAutenticacion)));
			Finish();
		}
	}
}
