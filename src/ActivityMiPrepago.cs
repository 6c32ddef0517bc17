/*
 * Shows the balances of the line stored as LineaSeleccionada in the local login record. One
 * awaited lookup fetches them; on null a toast reports the failed query, otherwise
 * VistasConsumo.MostrarSaldo draws them on this activity.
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
	public class ActivityMiPrepago : MainActivity
	{
		/// <summary>
		/// Consulta tu saldo: saldos y secciones de la línea seleccionada
		/// </summary>
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMiPrepago, FindViewById<FrameLayout>(Resource.Id.content_frame));

			MiConsumoSectionsEntity saldo = await MiConsumoController.Instance.getMiConsumo(LoginController.Instance.getLoginLocalDB().LineaSeleccionada);
			// Null is the only failure checked; any other result is handed over as it is.
			if (saldo == null)
				Toast.MakeText(this, Resource.String.mensaje_consulta_linea_fallida, ToastLength.Long).Show();
			else
				VistasConsumo.MostrarSaldo(this, saldo);
		}
	}
}
