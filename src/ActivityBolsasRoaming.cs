/*
 * Shows roaming for the resolved line in three panels of one layout: bundles as a list,
 * per-country rates as text, and service information. OnCreate resolves the line and document,
 * awaits the roaming data behind a loading dialog, and fills all three panels at once, so the tab
 * buttons only toggle visibility. Tapping a bundle opens the date dialog with that bundle, the
 * line and the document. The adapter's "ver más" callback opens the bundle's detail. Both handlers
 * read from the roaming field loaded here.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using PrivoTec.Adapters;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using static PrivoTec.Entity.Enumeradores;

namespace PrivoTec
{
	/// <summary>
	/// Roaming de la línea seleccionada en tres pestañas: las bolsas (tocar una la compra con sus
	/// fechas, "ver más" muestra su detalle), las tarifas por país y la información del servicio.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityBolsasRoaming : MainActivity
	{
		private ListView listBolsas;
		private TextView textTarifas;
		private LinearLayout layInformacion;
		private BolsaRoamingEntity roaming;
		private string linea;
		private string cedula;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutBolsasRoaming, FindViewById<FrameLayout>(Resource.Id.content_frame));
			listBolsas = FindViewById<ListView>(Resource.Id.listBolsasRoaming);
			textTarifas = FindViewById<TextView>(Resource.Id.textTarifasRoaming);
			layInformacion = FindViewById<LinearLayout>(Resource.Id.layInformacionRoaming);
			FindViewById<Button>(Resource.Id.tabRoaming).Click += (sender, e) => mostrarTab(TabsBolsasRoaming.Roaming);
			FindViewById<Button>(Resource.Id.tabTarifas).Click += (sender, e) => mostrarTab(TabsBolsasRoaming.Tarifas);
			FindViewById<Button>(Resource.Id.tabInformacion).Click += (sender, e) => mostrarTab(TabsBolsasRoaming.Informacion);
			listBolsas.ItemClick += listBolsas_ItemClick;

			LoginEntityLocalDB login = LoginController.Instance.getLoginLocalDB();
			cedula = login.Usuario;
			// The line flagged Seleccionada in the local lines is preferred; when none is flagged,
			// the login's LineaSeleccionada is used.
			linea = MisLineasController.Instance.getMisLineasLocal(cedula).Where(l => l.Seleccionada).Select(l => l.Numero).FirstOrDefault() ?? login.LineaSeleccionada;

			DialogCargando dialog = new DialogCargando(this);
			dialog.Show();
			roaming = await BolsasRoamingController.Instance.getBolsasRoaming(linea);
			dialog.Dismiss();
			// On null, only the error dialog is shown and no adapter is set, so the list stays
			// empty and item clicks never fire.
			if (roaming == null)
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.text_message_error_general), "ACEPTAR", null, false).Show(FragmentManager, "dialog_error");
				return;
			}
			listBolsas.Adapter = new BolsasRoamingAdapter(this, roaming.bolsas, verMas);
			// Each rate becomes one line through the text_roaming_tarifa format (country,
			// operator, call rate, incoming and outgoing SMS), and the lines are joined with
			// newlines.
			textTarifas.Text = string.Join("\n", roaming.tarifas.Select(t => string.Format(GetString(Resource.String.text_roaming_tarifa), t.Pais, t.Operador, t.TarifaLlamadas, t.TarifaSMSEntrantes, t.TarifaSMSSalientes)));
			// Only the first detail entry is shown; with none, the information panel keeps the
			// layout's texts.
			MiDetallePlanRoaming detalle = roaming.detalles.FirstOrDefault();
			if (detalle != null)
			{
				FindViewById<TextView>(Resource.Id.textServiciosRoaming).Text = detalle.ServiciosRoaming;
				FindViewById<TextView>(Resource.Id.textRequisitosRoaming).Text = detalle.RequisitosActivacion;
				FindViewById<TextView>(Resource.Id.textCobrosRoaming).Text = detalle.Cobros;
			}
		}

		/// <summary>
		/// After each call exactly one panel is Visible and the other two are Gone, so they take no
		/// space.
		/// </summary>
		private void mostrarTab(TabsBolsasRoaming tab)
		{
			listBolsas.Visibility = tab == TabsBolsasRoaming.Roaming ? ViewStates.Visible : ViewStates.Gone;
			textTarifas.Visibility = tab == TabsBolsasRoaming.Tarifas ? ViewStates.Visible : ViewStates.Gone;
			layInformacion.Visibility = tab == TabsBolsasRoaming.Informacion ? ViewStates.Visible : ViewStates.Gone;
		}

		private void verMas(MiBolsaRoamingEntity bolsa)
		{
			new DialogVerMasRoaming(this, bolsa.VerMas, null).Show(FragmentManager, "dialog_ver_mas");
		}

		/// <summary>
		/// e.Position indexes roaming.bolsas directly, the same list that was given to the adapter.
		/// </summary>
		private void listBolsas_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			new DialogSeleccionarFechaRoaming(this, roaming.bolsas[e.Position], linea, cedula, null).Show(FragmentManager, "dialog_fecha_roaming");
		}
	}
}
