using Android.App;
using Android.Content.PM;

namespace PrivoTec
{
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMiCuenta2 : MainActivity
	{
	}
}
