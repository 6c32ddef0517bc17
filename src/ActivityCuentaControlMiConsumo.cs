/*
 * Shows consumption for the login's selected line: it awaits the balance sections and then the
 * detail tables, one request after the other, and draws them through VistasConsumo only when both
 * have arrived.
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
	public class ActivityCuentaControlMiConsumo : MainActivity
	{
		/// <summary>
		/// Mi consumo de cuenta control y pospago: saldos, secciones y detalle por tipo de la línea seleccionada
		/// </summary>
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutCuentaControlMiConsumo, FindViewById<FrameLayout>(Resource.Id.content_frame));

			string linea = LoginController.Instance.getLoginLocalDB().LineaSeleccionada;
			MiConsumoSectionsEntity saldo = await MiConsumoController.Instance.getMiConsumo(linea);
			// The detail is requested even when the balance came back null, because the null check
			// comes after both calls.
			List<TablasMiPrepagoMiConsumoEntity> detalle = await MiConsumoController.Instance.getDetalleConsumo(linea);
			// If either result is null, neither part is drawn and only a toast reports the
			// failure.
			if (saldo == null || detalle == null)
			{
				Toast.MakeText(this, Resource.String.mensaje_consulta_linea_fallida, ToastLength.Long).Show();
				return;
			}
			VistasConsumo.MostrarSaldo(this, saldo);
			VistasConsumo.MostrarDetalle(this, detalle);
		}
	}
}
