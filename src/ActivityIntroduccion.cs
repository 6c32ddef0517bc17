/*
 * Launcher screen. It looks in the local SQLite table FirtsStart for a row marked IsInitial. If
 * one exists, the welcome pager is hidden; otherwise the pager gets its pages and a row is
 * inserted so later starts skip them. The enter button always opens ActivityAutenticacion and
 * finishes this screen.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using PrivoTec.Adapters.Welcome;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity.Welcome;

namespace PrivoTec
{
	/// <summary>
	/// Pantalla de inicio: muestra las páginas de bienvenida en el primer inicio y lleva al login.
	/// </summary>
	[Activity(MainLauncher = true, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityIntroduccion : ActionBarActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.LayoutIntroduccion);

			ViewPager pagerBienvenida = FindViewById<ViewPager>(Resource.Id.pagerBienvenida);
			using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
			{
				// CreateTable ensures the table exists before it is queried, as on a first
				// install.
				sqlite.connectionSQLite.CreateTable<FirtsStart>();
				if (sqlite.connectionSQLite.Table<FirtsStart>().Any(f => f.IsInitial))
				{
					pagerBienvenida.Visibility = ViewStates.Gone;
				}
				else
				{
					pagerBienvenida.Adapter = new BienvenidaAdapter(this);
					// The row is written as soon as the pages are shown, so they appear only on
					// this start even if the user leaves without reading them.
					sqlite.connectionSQLite.Insert(new FirtsStart { IsInitial = true, Fecha = DateTime.Now });
				}
			}

			FindViewById<Button>(Resource.Id.btnIngresarIntro).Click += (sender, e) =>
			{
				StartActivity(new Intent(this, typeof(ActivityAutenticacion)));
				Finish();
			};
		}
	}
}
