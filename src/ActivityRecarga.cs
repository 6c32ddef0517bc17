/*
 * Recharges the user's line: the service supplies the allowed amounts and the active payment
 * methods, and the user pays either by card on ActivityCredito or by PSE inside an embedded
 * WebView. OnCreate loads both lists and shows a button only for each active method; both payment
 * paths read the chosen amount through montoSeleccionado.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using PrivoTec.Adapters;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;

namespace PrivoTec
{
	/// <summary>
	/// Recarga de la línea seleccionada: valor que ofrece el servicio y medio de pago (tarjeta o PSE)
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityRecarga : MainActivity
	{
		private MisLineasEntity linea;
		private List<RechargeAmountsEntity> montos;
		private Spinner spinnerMonto;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutActivityRecarga, FindViewById<FrameLayout>(Resource.Id.content_frame));
			spinnerMonto = FindViewById<Spinner>(Resource.Id.spinnerMontoRecarga);
			Button btnTarjeta = FindViewById<Button>(Resource.Id.btnPagoTarjeta);
			Button btnPse = FindViewById<Button>(Resource.Id.btnPagoPse);
			btnTarjeta.Click += (s, e) => pagarConTarjeta();
			btnPse.Click += (s, e) => pagarConPse();

			List<MisLineasEntity> lineas = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario);
			linea = lineas.Where(s => s.Seleccionada).FirstOrDefault() ?? lineas.FirstOrDefault();

			montos = await PagosController.Instance.getMontosRecarga(linea.Numero);
			List<PaymentMethodsEntity> metodos = await PagosController.Instance.getMetodosPago(linea.Numero);
			// Both lists are needed; if either lookup fails the general error dialog is shown and
			// neither payment button is made visible here.
			if (montos == null || metodos == null)
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.text_message_error_general), "ACEPTAR", null, false).Show(FragmentManager, "msg_recarga");
				return;
			}
			spinnerMonto.Adapter = new SpinnerMontoRecargaAdapter(this, 0, montos);
			// Medio 1: tarjeta de crédito, medio 2: PSE; estado "1" es activo
			foreach (PaymentMethodsEntity metodo in metodos.Where(m => m.estado == "1"))
			{
				// Methods with any other id are skipped; a matched button takes the service's own
				// label for the method.
				Button boton = metodo.id == "1" ? btnTarjeta : metodo.id == "2" ? btnPse : null;
				if (boton != null)
				{
					boton.Text = metodo.metodo;
					boton.Visibility = ViewStates.Visible;
				}
			}
		}

		private string montoSeleccionado()
		{
			// The spinner's adapter was built on this same montos list, so the selected position
			// indexes it directly.
			return montos[spinnerMonto.SelectedItemPosition].monto;
		}

		private void pagarConTarjeta()
		{
			Intent intent = new Intent(this, typeof(ActivityCredito));
			intent.PutExtra("descripcion", GetString(Resource.String.recarga_descripcion) + " " + linea.Numero);
			intent.PutExtra("valor", montoSeleccionado());
			intent.PutExtra("linea", linea.Numero);
			intent.PutExtra("idTipoLinea", System.Convert.ToInt32(linea.IdTipoLinea));
			intent.PutExtra("objMiCuenta", JsonConvert.SerializeObject(PagosController.Instance.getMiCuentaLocal()));
			// Same hand-off as the bill payment, tagged "view_recarga"; Finish drops this screen
			// from the back stack once ActivityCredito starts.
			intent.PutExtra("volver", "view_recarga");
			StartActivity(intent);
			Finish();
		}

		private void pagarConPse()
		{
			// The form is hidden and the WebView shown in its place, so the PSE page fills the
			// content area.
			FindViewById<LinearLayout>(Resource.Id.layoutFormRecarga).Visibility = ViewStates.Gone;
			WebView webPse = FindViewById<WebView>(Resource.Id.wv_pse);
			webPse.Visibility = ViewStates.Visible;
			webPse.SetWebViewClient(new ActivityCredito.SelnoriaWebClient(this));
			webPse.Settings.JavaScriptEnabled = true;
			// Scripts in the loaded page can call the PseInterface under the name "CSharp"; it is
			// given the amount, line type, line number and the return tag "view_recarga".
			webPse.AddJavascriptInterface(new PseInterface(this, FragmentManager, montoSeleccionado(), System.Convert.ToInt32(linea.IdTipoLinea), linea.Numero, "view_recarga"), "CSharp");
			// The description is escaped with Uri.EscapeDataString, so its spaces become %20,
			// while the amount is appended as the chosen item's text.
			webPse.LoadUrl(string.Format("{0}?descripcion={1}&valor={2}", ConstantsConfigurationList.URL_PSE, System.Uri.EscapeDataString(GetString(Resource.String.recarga_descripcion) + " " + linea.Numero), montoSeleccionado()));
		}
	}
}
