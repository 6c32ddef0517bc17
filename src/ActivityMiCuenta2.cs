/*
 * Account screen. OnCreate lists the user's local lines, and with escojer_linea set to "1" it
 * stops there. Otherwise it wires the notifications checkbox, the save button and the department
 * spinner, then starts cargarCuenta. cargarCuenta fills the texts from the locally stored account
 * and awaits departments and the delivery and invoice options; choosing a department loads its
 * municipalities. Saving sends the edited fields and, on success, copies them into the local
 * account and login, while choosing a line restarts on its dashboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using PrivoTec.Adapters;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;
using Gcm.Client;

namespace PrivoTec
{
	/// <summary>
	/// Mi cuenta: las lineas del usuario para escoger (la escogida queda favorita y seleccionada y abre
	/// su tablero), los datos de la cuenta que guardó el login, editables y guardados en el servicio,
	/// y la recepción de notificaciones. Con "escojer_linea" = "1" muestra solo las lineas.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMiCuenta2 : MainActivity
	{
		private LoginEntityLocalDB objLogin;
		/// <summary>
		/// Shared list: the adapter shows it, escogerLinea changes its items' Favorita, and
		/// checkNotificaciones_Click sends its numbers to the hub.
		/// </summary>
		private List<MisLineasEntity> lineas;
		private MiCuentaEntity miCuenta;
		private List<DepartamentoEntity> departamentos;
		private List<MunicipioEntity> municipios;
		private MetodoEntregaTipoFacturaEntity metodosTipos;
		private Spinner spinnerDepartamento;
		private Spinner spinnerMunicipio;
		private Spinner spinnerMetodoEntrega;
		private Spinner spinnerTipoFactura;
		private CheckBox checkNotificaciones;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMiCuenta, FindViewById<FrameLayout>(Resource.Id.content_frame));

			objLogin = LoginController.Instance.getLoginLocalDB();
			lineas = MisLineasController.Instance.getMisLineasLocal(objLogin.Usuario);
			ListView listLineas = FindViewById<ListView>(Resource.Id.listLineasMiCuenta);
			listLineas.Adapter = new LineasAdapter(this, lineas);
			// The position maps straight into lineas, the same list the adapter holds.
			listLineas.ItemClick += (sender, e) => escogerLinea(lineas[e.Position]);

			if (Intent.GetStringExtra("escojer_linea") == "1")
			{
				FindViewById<LinearLayout>(Resource.Id.layDatosMiCuenta).Visibility = ViewStates.Gone;
				// In choose-only mode the spinner and checkbox fields stay null and no handler
				// that uses them is attached.
				return;
			}

			spinnerDepartamento = FindViewById<Spinner>(Resource.Id.spinnerDepartamento);
			spinnerMunicipio = FindViewById<Spinner>(Resource.Id.spinnerMunicipio);
			spinnerMetodoEntrega = FindViewById<Spinner>(Resource.Id.spinnerMetodoEntrega);
			spinnerTipoFactura = FindViewById<Spinner>(Resource.Id.spinnerTipoFactura);
			checkNotificaciones = FindViewById<CheckBox>(Resource.Id.checkNotificaciones);

			ControlNotificationsEntity control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario);
			// With no stored control the box starts unchecked.
			checkNotificaciones.Checked = control != null && control.RecibirNotificaciones;
			checkNotificaciones.Click += checkNotificaciones_Click;
			FindViewById<Button>(Resource.Id.btnGuardarMiCuenta).Click += btnGuardarMiCuenta_Click;
			spinnerDepartamento.ItemSelected += spinnerDepartamento_ItemSelected;
			cargarCuenta();
		}

		/// <summary>
		/// La linea escogida queda favorita y seleccionada; se abre su tablero según el tipo
		/// </summary>
		private void escogerLinea(MisLineasEntity linea)
		{
			// ToList forces the Select, whose side effect clears Favorita on every line before the
			// chosen line is set.
			lineas.Select(l => { l.Favorita = false; return l; }).ToList();
			linea.Favorita = true;
			objLogin.LineaFavorita = linea.Numero;
			// ActualizarLineaSeleccionada receives the login already holding the new favourite,
			// the chosen line and the whole list.
			GeneralsFunctions.ActualizarLineaSeleccionada(objLogin, linea, lineas);

			// Como el login con una sola linea: la primera vez se reciben notificaciones y se registra el dispositivo
			if (MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario) == null)
			{
				MensajesController.Instance.saveControlNotifications(new ControlNotificationsEntity() { Usuario = objLogin.Usuario, RecibirNotificaciones = true, RegistrationId = string.Empty, RegisterIdAPA = string.Empty });
				GcmClient.Register(this, BroadcastReceiverPushNotification.SENDER_IDS);
			}

			Intent actividadIntento;
			// IdTipoLinea is compared with the Prepago enum's value; every other type opens
			// ActivityMiPlan.
			if (Convert.ToInt32(linea.IdTipoLinea) == Enumeradores.TiposLinea.Prepago.GetHashCode())
				actividadIntento = new Intent(this, typeof(ActivityMiPrepago));
			else
				actividadIntento = new Intent(this, typeof(ActivityMiPlan));
			actividadIntento.PutExtra("vista", "-1");
			actividadIntento.PutExtra("spinner", "1");
			// FinishAffinity closes this task's activities before the dashboard starts, so back
			// from it does not return to the old screens.
			FinishAffinity();
			StartActivity(actividadIntento);
		}

		private async void cargarCuenta()
		{
			// With no local account an empty entity is used, so the texts show blanks.
			miCuenta = ConfiguracionMiCuentaController.Instance.getMiCuentaLocal() ?? new MiCuentaEntity();
			FindViewById<TextView>(Resource.Id.txtNombreMiCuenta).Text = miCuenta.Nombre + " " + miCuenta.Apellido;
			FindViewById<TextView>(Resource.Id.txtFechaCorteMiCuenta).Text = GetString(Resource.String.fecha_corte_mi_cuenta) + " " + miCuenta.FechaCorte;
			FindViewById<EditText>(Resource.Id.textCorreoMiCuenta).Text = miCuenta.Mail;
			FindViewById<EditText>(Resource.Id.textDireccionMiCuenta).Text = miCuenta.Direccion;
			FindViewById<EditText>(Resource.Id.textTelefonoMiCuenta).Text = miCuenta.Telefono;

			departamentos = await ConfiguracionMiCuentaController.Instance.getDepartamentos();
			if (departamentos != null)
			{
				// Setting the adapter and selection triggers spinnerDepartamento_ItemSelected,
				// which loads the municipalities of that department.
				spinnerDepartamento.Adapter = new SpinnerDepartamentoAdapter(this, 0, departamentos, 10, true);
				// FindIndex gives -1 when the saved id is absent, and Math.Max turns that into the
				// first entry; the two spinners below follow the same rule.
				spinnerDepartamento.SetSelection(Math.Max(0, departamentos.FindIndex(d => d.Id == miCuenta.DepartamentoId)));
			}

			metodosTipos = await ConfiguracionMiCuentaController.Instance.getMetodoEntregaTipoFactura();
			if (metodosTipos != null)
			{
				spinnerMetodoEntrega.Adapter = new SpinnerMetodoEntregaAdapter(this, 0, metodosTipos.metodoEntrega);
				spinnerMetodoEntrega.SetSelection(Math.Max(0, metodosTipos.metodoEntrega.FindIndex(m => m.Id == miCuenta.MetodoEntregaId)));
				spinnerTipoFactura.Adapter = new SpinnerTipoFacturaAdapter(this, 0, metodosTipos.tipoFactura);
				spinnerTipoFactura.SetSelection(Math.Max(0, metodosTipos.tipoFactura.FindIndex(t => t.Id == miCuenta.TipoFacturaId)));
			}
		}

		private async void spinnerDepartamento_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// A null response becomes an empty list, so the municipality spinner empties instead
			// of keeping the previous department's cities.
			municipios = await ConfiguracionMiCuentaController.Instance.getMunicipios(departamentos[e.Position].Id) ?? new List<MunicipioEntity>();
			spinnerMunicipio.Adapter = new SpinnerMunicipioAdapter(this, 0, municipios, 10, true);
			// The saved city is preselected when it belongs to this department; otherwise the
			// first municipality is.
			spinnerMunicipio.SetSelection(Math.Max(0, municipios.FindIndex(m => m.Id == miCuenta.CiudadId)));
		}

		private async void btnGuardarMiCuenta_Click(object sender, EventArgs e)
		{
			// Department and municipality fall back to null when nothing is selected or a list did
			// not load. The municipality index is also bounds-checked, because the list is
			// replaced asynchronously while the spinner may still hold an older position.
			DepartamentoEntity departamento = departamentos != null && spinnerDepartamento.SelectedItemPosition >= 0 ? departamentos[spinnerDepartamento.SelectedItemPosition] : null;
			MunicipioEntity municipio = municipios != null && spinnerMunicipio.SelectedItemPosition >= 0 && spinnerMunicipio.SelectedItemPosition < municipios.Count ? municipios[spinnerMunicipio.SelectedItemPosition] : null;
			MiCuentaUpdateEntity data = new MiCuentaUpdateEntity()
			{
				NumeroDocumento = objLogin.Usuario,
				Nombres = miCuenta.Nombre,
				Correo = FindViewById<EditText>(Resource.Id.textCorreoMiCuenta).Text.Trim(),
				Celular = objLogin.LineaSeleccionada,
				Direccion = FindViewById<EditText>(Resource.Id.textDireccionMiCuenta).Text.Trim(),
				TelefonoFijo = FindViewById<EditText>(Resource.Id.textTelefonoMiCuenta).Text.Trim(),
				CodigoDepartamento = departamento != null ? departamento.Id : miCuenta.DepartamentoId,
				NombreDepartamento = departamento != null ? departamento.Departamento : null,
				CodigoCiudad = municipio != null ? municipio.Id : miCuenta.CiudadId,
				NombreCiudad = municipio != null ? municipio.Municipio : null
			};

			// Only on UpdateAccount00 are the edits copied locally, and only codes are kept, not
			// department or city names; the login's email changes too.
			MensajesAppEntity respuesta = await ConfiguracionMiCuentaController.Instance.actualizarMiCuenta(data);
			if (respuesta != null && respuesta.Codigo == "UpdateAccount00")
			{
				miCuenta.Mail = data.Correo;
				miCuenta.Direccion = data.Direccion;
				miCuenta.Telefono = data.TelefonoFijo;
				miCuenta.DepartamentoId = data.CodigoDepartamento;
				miCuenta.CiudadId = data.CodigoCiudad;
				ConfiguracionMiCuentaController.Instance.saveMiCuentaLocal(miCuenta);
				objLogin.Email = data.Correo;
				LoginController.Instance.saveLoginLocalDB(objLogin);
			}
			// The dialog shows the service's message for any code, or the generic error when there
			// is no response or no message.
			string mensaje = respuesta != null && !string.IsNullOrEmpty(respuesta.Mensaje) ? respuesta.Mensaje : GetString(Resource.String.selnoria_exception_catch);
			new DialogGeneralCustomButton(this, mensaje, "ACEPTAR", null, false).Show(FragmentManager, "dialogMiCuenta");
		}

		/// <summary>
		/// Activa o apaga las notificaciones: sin registro en el hub se registra el dispositivo; con
		/// registro, el hub recibe las lineas del usuario o ninguna
		/// </summary>
		private async void checkNotificaciones_Click(object sender, EventArgs e)
		{
			// A missing control is created with empty registration ids, so the first switch-on
			// goes through the GCM branch below.
			ControlNotificationsEntity control = MensajesController.Instance.getInfoControlNotifications(objLogin.Usuario)
				?? new ControlNotificationsEntity() { Usuario = objLogin.Usuario, RegistrationId = string.Empty, RegisterIdAPA = string.Empty };
			control.RecibirNotificaciones = checkNotificaciones.Checked;
			MensajesController.Instance.saveControlNotifications(control);

			// Without a registration id, switching off only saves the flag and switching on asks
			// GCM to register.
			if (string.IsNullOrEmpty(control.RegistrationId))
			{
				if (control.RecibirNotificaciones)
					GcmClient.Register(this, BroadcastReceiverPushNotification.SENDER_IDS);
			}
			else
			{
				// Switching off sends an empty number list to the hub; switching on sends every
				// line without dashes, so "12-34" is sent as "1234".
				List<string> numeros = control.RecibirNotificaciones ? lineas.Select(l => l.Numero.Replace("-", string.Empty)).ToList() : new List<string>();
				await MensajesController.Instance.registerDeviceInHubNotification(control.RegistrationId, control.RegisterIdAPA, numeros);
			}
		}

		/// <summary>
		/// Adapter over lineas: each row shows the number, the type and a favourite marker; GetItem
		/// returns null and the item id is the line Id.
		/// </summary>
		private class LineasAdapter : BaseAdapter
		{
			private readonly Context _context;
			private readonly List<MisLineasEntity> _lineas;

			public LineasAdapter(Context context, List<MisLineasEntity> lineas)
			{
				_context = context;
				_lineas = lineas;
			}

			public override int Count { get { return _lineas.Count; } }

			public override Java.Lang.Object GetItem(int position) { return null; }

			public override long GetItemId(int position) { return _lineas[position].Id; }

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				View view = convertView ?? LayoutInflater.From(_context).Inflate(Resource.Layout.item_linea_micuenta, parent, false);
				view.FindViewById<TextView>(Resource.Id.txtNumeroLineaMiCuenta).Text = _lineas[position].Numero;
				view.FindViewById<TextView>(Resource.Id.txtTipoLineaMiCuenta).Text = _lineas[position].TipoLinea;
				// Rows are reused, so the favourite marker's visibility is set on every bind.
				view.FindViewById<TextView>(Resource.Id.txtFavoritaMiCuenta).Visibility = _lineas[position].Favorita ? ViewStates.Visible : ViewStates.Gone;
				return view;
			}
		}
	}
}
