/*
 * Lists the services of the user's selected line as tappable text rows. The selected line comes
 * from the locally stored lines, its number is sent without dashes to the services lookup, and
 * each returned service opens its Link through NativeBrowser.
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
using PrivoTec.Utils;

namespace PrivoTec
{
	/// <summary>
	/// Los servicios de la línea seleccionada; cada uno abre su enlace fuera de la app.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMisServicios : MainActivity
	{
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMisServicios, FindViewById<FrameLayout>(Resource.Id.content_frame));
			LinearLayout lista = FindViewById<LinearLayout>(Resource.Id.listaServicios);

			MisLineasEntity linea = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario).Where(s => s.Seleccionada == true).FirstOrDefault();
			// Dashes are stripped before the lookup, so "300-123-4567" is sent as "3001234567".
			List<MisServiciosEntity> servicios = await MisServiciosController.Instance.getMisServicios(linea.Numero.Replace("-", string.Empty));
			// Null means the lookup failed and shows the no-connection message; an empty list just
			// leaves the screen blank.
			if (servicios == null)
			{
				Toast.MakeText(this, ConstantsConfigurationList.MensajeSinConexionInternet, ToastLength.Long).Show();
				return;
			}
			foreach (MisServiciosEntity servicio in servicios)
			{
				TextView item = new TextView(this) { Text = servicio.NombreServicio };
				// The lambda captures this iteration's servicio, so each row opens its own link.
				item.Click += (s, e) => new NativeBrowser().openNativeBrowser(this, servicio.Link);
				lista.AddView(item);
			}
		}
	}
}
