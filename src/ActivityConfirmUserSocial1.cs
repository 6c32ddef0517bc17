using Android.App;
using Android.Content.PM;
using Android.Support.V7.App;

namespace PrivoTec
{
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityConfirmUserSocial1 : ActionBarActivity
	{
	}
}
