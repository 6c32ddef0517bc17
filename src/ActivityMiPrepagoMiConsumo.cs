/*
 * Shows the prepaid usage of the line stored as LineaSeleccionada: recharge, call and data
 * balances, promotional balances and a usage detail by type. The balances and the detail are
 * fetched one after the other, and the screen is drawn only when both arrive.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.Utils;

namespace PrivoTec
{
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMiPrepagoMiConsumo : MainActivity
	{
		/// <summary>
		/// Mi consumo prepago: saldos de recarga, llamadas, datos y promocionales, y detalle por tipo de la línea seleccionada
		/// </summary>
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMiPrepagoMiConsumo, FindViewById<FrameLayout>(Resource.Id.content_frame));

			string linea = LoginController.Instance.getLoginLocalDB().LineaSeleccionada;
			MiPrepagoMiConsumoEntity saldos = await MiConsumoController.Instance.getMiPrepago(linea);
			List<TablasMiPrepagoMiConsumoEntity> detalle = await MiConsumoController.Instance.getDetalleConsumo(linea);
			// Either lookup failing is enough to show only the failed-query toast; nothing is
			// drawn from the one that did arrive.
			if (saldos == null || detalle == null)
			{
				Toast.MakeText(this, Resource.String.mensaje_consulta_linea_fallida, ToastLength.Long).Show();
				return;
			}
			FindViewById<TextView>(Resource.Id.txtSaldoRecarga).Text = "$" + saldos.SaldoRecarga;
			FindViewById<TextView>(Resource.Id.txtSaldoLlamadas).Text = saldos.SaldoLLamadas;
			FindViewById<TextView>(Resource.Id.txtSaldoDatos).Text = saldos.SaldoDatos;
			LinearLayout promocionales = FindViewById<LinearLayout>(Resource.Id.laySaldosPromocionales);
			// A null promotional list adds no rows; each entry becomes one text row, so Imagen
			// "Voz", Valor "30" and UnidadMedida "min" give "Voz: 30 min".
			foreach (SaldoPromocionalEntity promocional in saldos.SaldosPromocionales ?? new List<SaldoPromocionalEntity>())
				VistasConsumo.AgregarTexto(promocionales, promocional.Imagen + ": " + promocional.Valor + " " + promocional.UnidadMedida);
			VistasConsumo.MostrarDetalle(this, detalle);
		}
	}
}
