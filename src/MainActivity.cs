/*
 * Main screen with a navigation drawer and a toolbar spinner that lists the user's lines. OnCreate
 * reads the stored login and lines and picks the current line, either the first one when the
 * "tipo_menu" extra is present or the line flagged Seleccionada. It loads the drawer menu for that
 * line type, either from local storage or with an awaited load on a fresh start, then gives the
 * drawer, list, menu and context to the static GeneralsFunctionsForActivities, whose handler
 * answers drawer clicks. Choosing another line in the spinner saves the choice to the login and
 * line stores and rebuilds the drawer. OnResume and OnPause register this screen with the session
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.App;
using Android.Support.V4.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Support.V4.Widget;
using Android.Graphics;
using PrivoTec.Adapters;
using PrivoTec.Fragments;
using PrivoTec.Utils;
using PrivoTec.Entity;
using Android.Graphics.Drawables;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Manager;
using Com.Appsflyer;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace PrivoTec
{
	[Activity(
		MainLauncher = false,
		Theme = "@style/ThemeSELNORIA",
		ScreenOrientation = ScreenOrientation.Portrait,
		ConfigurationChanges = ConfigChanges.Orientation)]
	public class MainActivity : ActionBarActivity
	{
		private Toolbar mToolbar;
		/// <summary>
		/// Static, so the menu list is shared by every instance of this activity.
		/// </summary>
		private static List<MenuNavegacionEntity> _ListItemsMenu;
		private DrawerLayout mDrawerlayout;
		private MyActionBarDrawerToggle mDrawerToggle;
		private ListView drawerList;
		private AssetManager assets;
		private Typeface fontBold;
		private Typeface fontLight;
		private TextView lastOptionSelected;
		private MenuNavegacionController menuController = MenuNavegacionController.Instance;
		private LoginController loginController = LoginController.Instance;
		private MisLineasController lineasController = MisLineasController.Instance;
		private int idTipoLinea;
		private string linea_favorita;
		private MisLineasEntity linea_seleccionada;
		private List<MisLineasEntity> lineas;
		private LoginEntityLocalDB objLogin;
		/// <summary>
		/// False at first, so the first ItemSelected event, raised by the initial selection, only
		/// sets it.
		/// </summary>
		private bool _clickSpinner;
		private DialogCargando dialog;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.MainActivity);

			CustomTypeFace.Contexto = this;

			// Starts AppsFlyer tracking for the application.
			AppsFlyerLib.Instance.StartTracking(Application, "YOUR_APPSFLYER_DEV_KEY");

			mDrawerlayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
			Spinner spinnerActionBar = FindViewById<Spinner>(Resource.Id.spinnerActionBar);
			drawerList = FindViewById<ListView>(Resource.Id.drawerPane);
			mToolbar = FindViewById<Toolbar>(Resource.Id.tool_bar);
			SetSupportActionBar(mToolbar);
			// The same string resource is given for both the open and the close description.
			mDrawerToggle = new MyActionBarDrawerToggle(this, mDrawerlayout, Resource.String.openDrawer, Resource.String.openDrawer);
			mDrawerlayout.SetDrawerListener(mDrawerToggle);
			SupportActionBar.SetHomeButtonEnabled(true);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_menu);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
			mDrawerToggle.SyncState();
			mDrawerToggle._drawerList = drawerList;
			dialog = new DialogCargando(this);

			assets = Assets;

			CustomTypeFace.Contexto = this;
			fontBold = CustomTypeFace.SourceSansProBold;
			fontLight = CustomTypeFace.SourceSansProLight;

			//Spinner propio para las lineas
			objLogin = loginController.getLoginLocalDB();
			// Needs a stored login, since its Usuario is read here.
			lineas = lineasController.getMisLineasLocal(objLogin.Usuario);

			if (Intent.GetStringExtra("tipo_menu") != null)
			{
				// With the extra, the line type comes from it and the first line is shown, so
				// lineas must hold at least one item.
				idTipoLinea = Convert.ToInt32(Intent.GetStringExtra("tipo_menu"));
				linea_seleccionada = lineas[0];
			}
			else
			{
				// Without the extra, the line flagged Seleccionada is used; if none is flagged,
				// idTipoLinea stays 0 and the spinner is hidden.
				linea_seleccionada = lineas.Where(s => s.Seleccionada == true).FirstOrDefault();
				if (linea_seleccionada != null)
				{
					idTipoLinea = Convert.ToInt32(linea_seleccionada.IdTipoLinea);
				}
			}

			if (linea_seleccionada != null)
			{
				spinnerActionBar.Visibility = ViewStates.Visible;
				spinnerActionBar.ItemSelected += spinner_ItemSelected;
				SpinnerActionBarAdapter objAdapter = new SpinnerActionBarAdapter(this, Resource.Layout.spinner_action_bar, lineas);
				spinnerActionBar.Adapter = objAdapter;
				spinnerActionBar.SetSelection(lineas.IndexOf(linea_seleccionada));
			}
			else
			{
				spinnerActionBar.Visibility = ViewStates.Gone;
			}

			//FIN Spinner propio para las lineas

			if (bundle == null)
			{
				// Fresh start: the menu is loaded with the loading dialog showing only when the
				// local menu fails validation, otherwise it is read locally.
				if (!menuController.ValidarItemsMenuLocalDB())
				{
					dialog.Show();
					_ListItemsMenu = await menuController.cargarMenuPrincipal(this, idTipoLinea);
					dialog.Dismiss();
				}
				else
				{
					_ListItemsMenu = menuController.getLocalMenuNavigation(idTipoLinea);
				}
				drawerList.Adapter = new MenuNavegacionAdapter(this, Resource.Layout.item_menu_navegacion, _ListItemsMenu);
			}
			else
			{
				// The activity is being recreated, so only the local menu is read.
				_ListItemsMenu = menuController.getLocalMenuNavigation(idTipoLinea);
				drawerList.Adapter = new MenuNavegacionAdapter(this, Resource.Layout.item_menu_navegacion, _ListItemsMenu);
			}

			GeneralsFunctionsForActivities.IdTipoLinea = idTipoLinea;
			GeneralsFunctionsForActivities._ListItemsMenu = _ListItemsMenu;
			GeneralsFunctionsForActivities.mDrawerlayout = mDrawerlayout;
			GeneralsFunctionsForActivities.drawerList = drawerList;
			GeneralsFunctionsForActivities._Context = this;
			// The handler lives in the static helper and works from the fields set just above.
			drawerList.ItemClick += GeneralsFunctionsForActivities.drawerList_ItemClick;
			menuController.LimpiarOpcionSeleccionada(_ListItemsMenu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The toggle takes taps on the home icon to open or close the drawer.
			if (mDrawerToggle.OnOptionsItemSelected(item))
			{
				return true;
			}
			return base.OnOptionsItemSelected(item); ;
		}

		//	Funciones Spinner en ToolBar
		private void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (_clickSpinner)
			{
				if (mDrawerlayout.IsDrawerOpen(drawerList))
				{
					mDrawerlayout.CloseDrawer(drawerList);
				}
				// A change is applied only when at least one line is flagged Favorita; otherwise
				// the spinner choice is not saved.
				if (lineas.Where(s => s.Favorita == true).FirstOrDefault() != null)
				{
					linea_seleccionada = lineas[e.Position];
					// The Select runs for its side effect, and ToList forces it to run, clearing
					// Seleccionada on every line before the chosen one is flagged.
					lineas.Select(c => { c.Seleccionada = false; return c; }).ToList();
					lineas.Where(s => s.Numero == linea_seleccionada.Numero && s.Id == linea_seleccionada.Id).FirstOrDefault().Seleccionada = true;

					objLogin = loginController.getLoginLocalDB();
					// The chosen number is saved in the login record, then the flagged list is
					// saved for this user.
					objLogin.LineaSeleccionada = linea_seleccionada.Numero;
					loginController.saveLoginLocalDB(objLogin);

					// Matches on Numero and Id, so only the chosen line is marked.
					lineas.Where(s => s.Numero == linea_seleccionada.Numero && s.Id == linea_seleccionada.Id).FirstOrDefault().Seleccionada = true;
					idTipoLinea = Convert.ToInt32(linea_seleccionada.IdTipoLinea);
					lineasController.saveMisLineas(objLogin.Usuario, lineas);
					// The drawer is rebuilt with the menu for the new line type.
					_ListItemsMenu = menuController.getLocalMenuNavigation(idTipoLinea);
					drawerList.Adapter = new MenuNavegacionAdapter(this, Resource.Layout.item_menu_navegacion, _ListItemsMenu);
					if (mDrawerlayout.IsDrawerOpen(drawerList))
					{
						mDrawerlayout.CloseDrawer(drawerList);
					}
					menuController.LimpiarOpcionSeleccionada(_ListItemsMenu);
				}
			}
			else
			{
				_clickSpinner = true;
			}

		}

		//	Fin Funciones Spinner en ToolBar

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);
			// Syncs the toggle icon with the drawer state after restore.
			mDrawerToggle.SyncState();
		}

		protected override void OnResume()
		{
			base.OnResume();
			// La pantalla en frente recibe el aviso de sesión expirada
			SessionLoginController.Instance.Contexto = this;
			// An expired session shows its dialog; otherwise session dialogs may appear while this
			// screen is in front.
			if (SessionLoginController.Instance.SessionExpired)
				SessionLoginController.Instance.showDialogSessionExpired();
			else
				SessionLoginController.Instance.ShowDialog = true;
		}

		protected override void OnPause()
		{
			// Session dialogs are turned off before the screen leaves the front.
			SessionLoginController.Instance.ShowDialog = false;
			base.OnPause();
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
		}

		public override void OnBackPressed()
		{
			base.OnBackPressed();
		}
	}
}
