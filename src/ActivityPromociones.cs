/*
 * Lists the promotions for the line type of the user's selected line, one text row per promotion.
 * The line is picked from the locally stored lines, and its IdTipoLinea, not its number, is what
 * the lookup receives.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Manager;

namespace PrivoTec
{
	/// <summary>
	/// Las promociones del tipo de la línea seleccionada, en lista.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityPromociones : MainActivity
	{
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutPromociones, FindViewById<FrameLayout>(Resource.Id.content_frame));
			LinearLayout lista = FindViewById<LinearLayout>(Resource.Id.listaPromociones);

			MisLineasEntity linea = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario).Where(s => s.Seleccionada == true).FirstOrDefault();
			List<string> promociones = await MisServiciosController.Instance.getPromociones(linea.IdTipoLinea);
			// Null means the lookup failed and shows the no-connection message; an empty list
			// leaves the screen blank.
			if (promociones == null)
			{
				Toast.MakeText(this, ConstantsConfigurationList.MensajeSinConexionInternet, ToastLength.Long).Show();
				return;
			}
			foreach (string promocion in promociones)
			{
				// Rows are plain TextViews with no click action.
				lista.AddView(new TextView(this) { Text = promocion });
			}
		}
	}
}
