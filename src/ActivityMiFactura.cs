/*
 * Shows the current bill of the user's selected line and hands its payment off to the card screen.
 * OnCreate picks the line from the locally stored lines, awaits the bill for its number, fills the
 * labels and only then shows the pay button. btnPagar_Click then reads the linea and factura
 * fields, packs them as extras for ActivityCredito and closes this screen.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;

namespace PrivoTec
{
	/// <summary>
	/// Factura de la línea seleccionada según el servicio; el pago va a la página de crédito
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMiFactura : MainActivity
	{
		private MisLineasEntity linea;
		private MiFacturaEntity factura;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutActivityMiFactura, FindViewById<FrameLayout>(Resource.Id.content_frame));
			Button btnPagar = FindViewById<Button>(Resource.Id.btnPagarFactura);
			btnPagar.Click += btnPagar_Click;

			List<MisLineasEntity> lineas = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario);
			// The line marked Seleccionada wins; if none is marked, the first stored line is used
			// instead.
			linea = lineas.Where(s => s.Seleccionada).FirstOrDefault() ?? lineas.FirstOrDefault();

			factura = await PagosController.Instance.getMiFactura(linea.Numero);
			// A null result means the lookup failed: the general error dialog is shown and the
			// labels and pay button are left as the layout defines them.
			if (factura == null)
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.text_message_error_general), "ACEPTAR", null, false).Show(FragmentManager, "msg_factura");
				return;
			}
			FindViewById<TextView>(Resource.Id.txtNumeroFactura).Text = factura.NumeroFactura;
			FindViewById<TextView>(Resource.Id.txtMesFactura).Text = factura.MesFactura;
			FindViewById<TextView>(Resource.Id.txtValorPagar).Text = factura.ValorPagar;
			FindViewById<TextView>(Resource.Id.txtFechaLimitePago).Text = factura.FechaLimitePago;
			FindViewById<TextView>(Resource.Id.txtReferenciaPago).Text = factura.ReferenciaPago;
			FindViewById<TextView>(Resource.Id.txtEstadoFactura).Text = factura.Estado;
			// This is the only place the pay button is made visible, and it runs only after
			// factura has been set.
			btnPagar.Visibility = ViewStates.Visible;
		}

		private void btnPagar_Click(object sender, System.EventArgs e)
		{
			Intent intent = new Intent(this, typeof(ActivityCredito));
			intent.PutExtra("descripcion", GetString(Resource.String.factura_descripcion) + " " + factura.NumeroFactura);
			intent.PutExtra("valor", factura.ValorPagar);
			intent.PutExtra("linea", linea.Numero);
			intent.PutExtra("idTipoLinea", System.Convert.ToInt32(linea.IdTipoLinea));
			intent.PutExtra("objMiCuenta", JsonConvert.SerializeObject(PagosController.Instance.getMiCuentaLocal()));
			// The return tag "view_factura" plays the same part as "view_recarga" in
			// ActivityRecarga; Finish drops this screen from the back stack once ActivityCredito
			// starts.
			intent.PutExtra("volver", "view_factura");
			StartActivity(intent);
			Finish();
		}
	}
}
