/*
 * Shows a map centred on the device's location and adds markers for locally stored wifi zones that
 * lie close to it. OnCreate requests the map asynchronously, picks a location provider, registers
 * for updates and loads the zone list; OnResume registers for updates again and OnPause removes
 * them. Each fix goes through OnLocationChanged, which reverse-geocodes it, places or moves the
 * device pin, saves the fix as the last known location and calls pintarZonasWifiCercanas to add
 * zone markers inside a fixed coordinate window. Zone markers carry the zone id in their title, so
 * GetInfoWindow can tell them apart from the device pin. After repeated geocoding failures the
 * last saved location is drawn instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Graphics;
using Android.Util;
using Android.Content;
using Android.Gms.Common;
using Android.Content.Res;
using Android.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace PrivoTec
{
	/// <summary>
	/// Portrait only; listing Orientation in ConfigurationChanges makes Android keep this activity
	/// instead of recreating it when the orientation changes.
	/// </summary>
	[Activity(
		MainLauncher = false,
		Theme = "@style/ThemeSELNORIA",
		ScreenOrientation = ScreenOrientation.Portrait,
		ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityZonasWifiUbicacion : ActionBarActivity, View.IOnClickListener,
	IOnMapReadyCallback, GoogleMap.IInfoWindowAdapter, ILocationListener
	{
		private Toolbar mToolbar;
		private string str_volver;

		private GoogleMap _Map;
		/// <summary>
		/// Zoom for the first fix; later fixes copy the user's current zoom into it, so moving the
		/// camera keeps the zoom the user chose.
		/// </summary>
		private float _ZoomCamera = 14.0f;
		private Typeface fontBold, fontRegular, fontLight;
		/// <summary>
		/// Starts at 1, so the first geocoding failure shows the dialog and raises it to 2; every
		/// later failure draws the saved last location instead.
		/// </summary>
		private int countErrors = 1;
		/// <summary>
		/// Half-width, in degrees, of the box around the position; a zone is drawn when both its
		/// latitude and longitude differ by less than this. Example: position (4.600, -74.080),
		/// zone (4.610, -74.070) differs by 0.010 on each axis and is drawn; a zone at latitude
		/// 4.620 differs by 0.020 and is skipped.
		/// </summary>
		private double precision = 0.015;

		/// <summary>
		/// Loaded in OnCreate only on the paths that also set a provider; pintarZonasWifiCercanas
		/// walks this list.
		/// </summary>
		private List<ZonaWifiEntity> listZonas;
		private LocationManager locationManager;
		/// <summary>
		/// actualLat and actualLng both at 0.0 mean no position has been drawn yet;
		/// OnLocationChanged uses this to choose between adding the pin and moving it.
		/// </summary>
		private double actualLat;
		private double actualLng;
		private string providerLocation;
		private MarkerOptions _markerActual;
		/// <summary>
		/// The marker returned by AddMarker for the device pin; later fixes move it by setting
		/// Position.
		/// </summary>
		private Marker _pinActual;
		private DialogGeneralCustomButton dialogSinUbicacion;
		/// <summary>
		/// Zones that already have a marker, kept across fixes so each zone gets one marker; null
		/// until the first zone is drawn.
		/// </summary>
		private List<ZonaWifiEntity> listRenderZonas;
		private NetworkStatus _networkUtility;
		private DialogCargando dialog;
		private Geocoder geocoder;

		/// <param name="savedInstanceState">Saved instance state.</param>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ActivityZonasWifiUbicacion);
			// The extra must be present, because Equals is called on it here and again in OnResume
			// and OnPause; the value "info_ConLogin" ties this screen to the session timer.
			str_volver = Intent.GetStringExtra("view_atras");
			if (str_volver.Equals("info_ConLogin"))
			{
				SessionLoginController.Instance.Contexto = this;
				SessionLoginController.Instance.restartSessionTimer();
			}

			CustomTypeFace.Contexto = this;
			_networkUtility = new NetworkStatus();
			mToolbar = FindViewById<Toolbar>(Resource.Id.tool_bar);
			SetSupportActionBar(mToolbar);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetHomeButtonEnabled(true);
			SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_toolbar_volver);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
			mToolbar.SetNavigationOnClickListener(this);

			CustomTypeFace.Contexto = this;
			fontBold = CustomTypeFace.SourceSansProBold;
			fontRegular = CustomTypeFace.SourceSansProRegular;
			fontLight = CustomTypeFace.SourceSansProLight;

			// Built once and reused for every geocoding failure.
			dialogSinUbicacion = new DialogGeneralCustomButton(this, "Ubicación no encontrada, Verifique si tiene conexion a Internet", "Cerrar", null, true);
			dialog = new DialogCargando(this);
			// The loading dialog stays up until the first fix is drawn, or until one of the
			// failure paths closes it.
			dialog.Show();

			// Without internet the user is only warned; setup continues.
			if (!_networkUtility.existeConexionInternet(this))
			{
				DialogGeneralCustomButton dialogGeneral = new DialogGeneralCustomButton(this, ConstantsConfiguration.ConstantsConfigurationList.MensajeSinConexionInternet, "CONTINUAR", null, true);
				dialogGeneral.Show(FragmentManager, "dialog_sinInternet");
			}
			try
			{
				locationManager = GetSystemService(LocationService) as LocationManager;

				// _Map stays null until OnMapReady runs; OnLocationChanged skips the fixes that
				// arrive before the async map callback.
				if (_Map == null)
				{
					FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map).GetMapAsync(this);
				}

				// With enabledOnly set to true, GetProviders returns only enabled providers that
				// meet these criteria; the first one is used.
				Criteria criteriaForLocationService = new Criteria
				{
					Accuracy = Accuracy.Coarse,
					PowerRequirement = Power.Medium,
				};
				IList<string> acceptableLocationProviders = locationManager.GetProviders(criteriaForLocationService, true);
				// When GPS is off, the user is sent to the system location settings; OnResume
				// registers updates from the GPS provider, so the first fix after the user turns it
				// on draws the zones and closes the loading dialog.
				if (locationManager.IsProviderEnabled(LocationManager.GpsProvider))
				{
					if (acceptableLocationProviders.Any())
					{
						providerLocation = acceptableLocationProviders.First();
					}
					else
					{
						providerLocation = string.Empty;
					}
					if (!string.IsNullOrEmpty(providerLocation))
					{
						// At most one update every 3000 ms, with no minimum distance.
						locationManager.RequestLocationUpdates(providerLocation, 3000, 0, this);
						listZonas = ZonasWifiController.Instance.getAllZonasLocal();
					}
					else
					{
						// No matching provider: no updates are requested, nothing is drawn and
						// only the loading dialog is closed.
						if (dialog.IsVisible())
						{
							dialog.Dismiss();
						}
					}
				}
				else
				{
					StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
					providerLocation = LocationManager.GpsProvider;
					listZonas = ZonasWifiController.Instance.getAllZonasLocal();
				}
			}
			catch (Java.Lang.OutOfMemoryError e)
			{
				Log.Error("devlog_error", e.Message);
				if (dialog.IsVisible())
				{
					dialog.Dismiss();
				}
			}
			catch (Exception e)
			{
				Log.Error("devlog_error1", e.Message);
				if (dialog.IsVisible())
				{
					dialog.Dismiss();
				}
			}
		}

		/// <summary>
		/// Handles the toolbar navigation icon: the map is cleared and disposed before the activity
		/// finishes.
		/// </summary>
		public void OnClick(View v)
		{
			if (_Map != null)
			{
				_Map.Clear();
				_Map.Dispose();
			}
			Finish();
		}

		public override void OnBackPressed()
		{
			// Same cleanup as OnClick, after the base back handling.
			base.OnBackPressed();
			if (_Map != null)
			{
				_Map.Clear();
				_Map.Dispose();
			}
			Finish();
		}

		/// <summary>
		/// async void: it runs for each fix, and a fix can arrive while an earlier geocoding call
		/// is still awaited.
		/// </summary>
		public async void OnLocationChanged(Android.Locations.Location location)
		{
			if(location == null)
			{
				Toast.MakeText(this, "No se encuentro su ubicación actual", ToastLength.Short).Show();
				return;
			}
			if (_Map == null)
			{
				return;
			}
			// Created on the first fix and reused after that.
			if (geocoder == null)
			{
				geocoder = new Geocoder(this);
			}
			CameraUpdate update;
			try
			{
				// Asks for up to 12 addresses, off the UI thread, but uses only the first; a null
				// result or an empty list shows the "location not found" dialog.
				var address = (await geocoder.GetFromLocationAsync(location.Latitude, location.Longitude, 12)).FirstOrDefault();
				if (address != null)
				{
					// Each address line is followed by "," and a line break; lines "A" and "B"
					// give "A,\nB,\n".
					StringBuilder deviceAddress = new StringBuilder();
					// MaxAddressLineIndex is an index, so the loop includes it.
					for (int i = 0; i <= address.MaxAddressLineIndex; i++)
					{
						deviceAddress.Append(address.GetAddressLine(i))
							.AppendLine(",");
					}
					// First fix: the pin is added, the camera jumps there and zooms to
					// _ZoomCamera.
					if (actualLat == 0.0 && actualLng == 0.0)
					{
						actualLat = location.Latitude;
						actualLng = location.Longitude;
						pintarPin(new LatLng(actualLat, actualLng), deviceAddress.ToString());
						update = CameraUpdateFactory.NewLatLng(new LatLng(actualLat, actualLng));
						_Map.MoveCamera(update);
						_Map.AnimateCamera(CameraUpdateFactory.ZoomTo(_ZoomCamera));
					}
					else
					{
						actualLat = location.Latitude;
						actualLng = location.Longitude;
						// The pin already on the map moves to the new fix.
						_pinActual.Position = new LatLng(actualLat, actualLng);
						update = CameraUpdateFactory.NewLatLng(new LatLng(actualLat, actualLng));
						_ZoomCamera = _Map.CameraPosition.Zoom;
						_Map.MoveCamera(update);
						_Map.AnimateCamera(CameraUpdateFactory.ZoomTo(_ZoomCamera));
					}
					// The saved fix is what the catch block reads back later through
					// getUltimaUbicacion.
					ZonasWifiController.Instance.guardarUltimaUbicacion(new UbicacionZonaWifiEntity(){Latitud = actualLat, Longitud = actualLng, Direccion = deviceAddress.ToString()});
					Log.Info("devlog_geocoder", String.Format("Lat: {0}, Lng: {1}", location.Latitude.ToString(), location.Longitude.ToString()));
					Log.Info("devlog_geocoder1", deviceAddress.ToString());
					// Zones are checked on every fix; listRenderZonas keeps them from being added
					// twice.
					pintarZonasWifiCercanas(actualLat, actualLng);
					if (dialog.IsVisible())
					{
						dialog.Dismiss();
					}
				}
				else
				{
					dialogSinUbicacion.Show(FragmentManager, "mensaje");
				}
			}
			catch (Exception e)
			{
				if (dialog.IsVisible())
				{
					dialog.Dismiss();
				}
				// Trace: the first failure sees 1, raises it to 2 and shows the dialog; the second
				// and later failures see 2 and fall back.
				if (countErrors <= 1)
				{
					countErrors++;
					Log.Error("zonas: " + System.Reflection.MethodInfo.GetCurrentMethod().Name, e.ToString());
					dialogSinUbicacion.Show(FragmentManager, "mensaje");
				}
				else
				{
					// Consultar ultima ubicación del dispositivo
					UbicacionZonaWifiEntity ultimaUbicacion = ZonasWifiController.Instance.getUltimaUbicacion();
					if (ultimaUbicacion != null)
					{
						actualLat = ultimaUbicacion.Latitud;
						actualLng = ultimaUbicacion.Longitud;
						// If the pin already exists, pintarPin leaves it where it is; only the
						// camera and the zones follow the saved location.
						pintarPin(new LatLng(ultimaUbicacion.Latitud, ultimaUbicacion.Longitud), ultimaUbicacion.Direccion);
						update = CameraUpdateFactory.NewLatLng(new LatLng(actualLat, actualLng));
						_Map.MoveCamera(update);
						_Map.AnimateCamera(CameraUpdateFactory.ZoomTo(_ZoomCamera));
						pintarZonasWifiCercanas(ultimaUbicacion.Latitud, ultimaUbicacion.Longitud);
					}
					else
					{
						// No saved location to fall back on, so the screen closes.
						Finish();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Runs for each provider that is turned off and shows a new message dialog each time.
		/// </summary>
		public void OnProviderDisabled(string provider)
		{
			DialogGeneralCustomButton dialogGeneral = new DialogGeneralCustomButton(this, ConstantsConfiguration.ConstantsConfigurationList.MensajeSinConexionInternet, "CONTINUAR", null, true);
			dialogGeneral.Show(FragmentManager, "dialog_sinInternet");
		}

		/// <summary>
		/// Only stores the map; nothing is drawn until the next fix.
		/// </summary>
		public void OnMapReady(GoogleMap googleMap)
		{
			_Map = googleMap;
		}

		/// <summary>
		/// GetInfoWindow always returns a view, so the map never asks for these contents.
		/// </summary>
		public View GetInfoContents(Marker marker)
		{
			return null;
		}

		/// <summary>
		/// Inflates a new view each time a pin's info window opens.
		/// </summary>
		public View GetInfoWindow(Marker marker)
		{
			View root = LayoutInflater.Inflate(Resource.Layout.layout_info_window_wifi_pin, null, false);
			TextView titulo = root.FindViewById<TextView>(Resource.Id.infoTitulo);
			TextView subtitulo = root.FindViewById<TextView>(Resource.Id.infoSubtitulo);
			TextView tv_DescripcionZona = root.FindViewById<TextView>(Resource.Id.txtDescripcionZona);
			TextView tv_NombreZona = root.FindViewById<TextView>(Resource.Id.txtNombreZona);
			TextView tv_DireccionZona = root.FindViewById<TextView>(Resource.Id.txtDireccionZona);

			titulo.SetTypeface(fontBold, fontBold.Style);
			subtitulo.SetTypeface(fontRegular, fontRegular.Style);
			tv_DescripcionZona.SetTypeface(fontLight, fontLight.Style);
			tv_NombreZona.SetTypeface(fontLight, fontLight.Style);
			tv_DireccionZona.SetTypeface(fontLight, fontLight.Style);

			// Zone pins have titles of the form "id|name"; "17|Parque" shows "Parque" and gives
			// 17. A bar in the first position, or none at all (as in the device pin), shows the
			// whole title. The part before the bar must be a number for Convert.ToInt32.
			if (marker.Title.IndexOf("|") > 0)
			{
				titulo.Text = marker.Title.Substring(marker.Title.IndexOf("|") + 1, marker.Title.Length - marker.Title.IndexOf("|") - 1);
				subtitulo.Text = marker.Snippet;
				int idSede = Convert.ToInt32(marker.Title.Substring(0, marker.Title.IndexOf("|")));
				// Both branches hide the three detail views, so only the title and the snippet are
				// shown.
				tv_DescripcionZona.Visibility = ViewStates.Gone;
				tv_NombreZona.Visibility = ViewStates.Gone;
				tv_DireccionZona.Visibility = ViewStates.Gone;
				return root;
			}
			titulo.Text = marker.Title;
			subtitulo.Text = marker.Snippet;
			tv_DescripcionZona.Visibility = ViewStates.Gone;
			tv_NombreZona.Visibility = ViewStates.Gone;
			tv_DireccionZona.Visibility = ViewStates.Gone;
			return root;
		}

		protected override void OnResume()
		{
			base.OnResume();
			Log.Debug("devlog_OnResume", "OnResume_ActivityZonasWifiUbicación");
			// On the logged-in path, an expired session shows its dialog; otherwise session
			// dialogs may appear while this screen is in front.
			if (str_volver.Equals("info_ConLogin"))
			{
				if (SessionLoginController.Instance.SessionExpired)
				{
					SessionLoginController.Instance.showDialogSessionExpired();
				}
				else
				{
					SessionLoginController.Instance.ShowDialog = true;
				}
			}
			if (!string.IsNullOrEmpty(providerLocation))
			{
				// Asking again with the same listener replaces the earlier request; minTime 0
				// takes fixes as fast as the provider sends them.
				locationManager.RequestLocationUpdates(providerLocation, 0, 0, this);
			}
		}

		protected override void OnPause()
		{
			base.OnPause();
			if (str_volver.Equals("info_ConLogin"))
			{
				Log.Debug("devlog_OnPause", "OnPause_ActivityZonasWifiUbicación");
				SessionLoginController.Instance.ShowDialog = false;
			}
			// Stops every update for this listener while paused; OnResume registers it again.
			locationManager.RemoveUpdates(this);
		}

		private void pintarPin(LatLng latlng, string dirActual)
		{
			// Only the first call adds a marker; later calls do nothing.
			if (_markerActual == null)
			{
				_markerActual = new MarkerOptions();
				_markerActual.SetPosition(latlng);
				_markerActual.SetTitle("Usted esta aquí");
				if (!string.IsNullOrEmpty(dirActual))
				{
					_markerActual.SetSnippet("Dir: " + dirActual);
				}
				else
				{
					_markerActual.SetSnippet("No se encontro dirección");
				}
				_pinActual = _Map.AddMarker(_markerActual);
				// Makes GetInfoWindow draw the info windows of all pins.
				_Map.SetInfoWindowAdapter(this);
			}
		}

		private void pintarZonasWifiCercanas(double latitud, double longitud)
		{
			foreach (ZonaWifiEntity item in listZonas)
			{
				// Coordinates are stored as strings and parsed with the invariant culture, so "."
				// is the decimal separator whatever the device locale.
				double latZona = double.Parse(item.Latitud, System.Globalization.CultureInfo.InvariantCulture);
				double lonZona = double.Parse(item.Longitud, System.Globalization.CultureInfo.InvariantCulture);

				if (Math.Abs(latitud - latZona) < precision &&
				    Math.Abs(longitud - lonZona) < precision)
				{
					// Both branches build the same marker; this one first checks by Id that the
					// zone has no marker yet.
					if (listRenderZonas != null && listRenderZonas.Count > 0)
					{
						if (listRenderZonas.Find(t => t.Id.Equals(item.Id)) == null)
						{
							listRenderZonas.Add(item);
							LatLng latLng = new LatLng(latZona, lonZona);
							MarkerOptions markerOptions = new MarkerOptions();
							markerOptions.SetPosition(latLng);
							markerOptions.SetTitle(item.Id + "|" + item.NombreSitio);
							markerOptions.SetSnippet(item.Direccion);
							// Uses the controller's bitmap when there is one, otherwise the
							// pin_wifi drawable.
							Bitmap bmp = ZonasWifiController.Instance.getPinZonasWifi(this);
							if (bmp != null)
							{
								markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(bmp));
							}
							else
							{
								markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_wifi));
							}

							_Map.AddMarker(markerOptions);
							_Map.SetInfoWindowAdapter(this);
						}
					}
					else
					{
						// Reached on the first match, and also when the list exists but is empty;
						// either way a new list starts with this zone.
						listRenderZonas = new List<ZonaWifiEntity>();
						listRenderZonas.Add(item);
						LatLng latLng = new LatLng(latZona, lonZona);
						MarkerOptions markerOptions = new MarkerOptions();
						markerOptions.SetPosition(latLng);
						markerOptions.SetTitle(item.Id + "|" + item.NombreSitio);
						markerOptions.SetSnippet(item.Direccion);
						Bitmap bmp = ZonasWifiController.Instance.getPinZonasWifi(this);
						if (bmp != null)
						{
							markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(bmp));
						}
						else
						{
							markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_wifi));
						}

						_Map.AddMarker(markerOptions);
						_Map.SetInfoWindowAdapter(this);
					}
				}
			}
		}

		public void OnProviderEnabled(string provider)
		{
		}

		public void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras)
		{
		}

		/// <summary>
		/// OnLowMemory and OnTrimMemory only call the base class.
		/// </summary>
		public override void OnLowMemory() {
			base.OnLowMemory ();
		}

		public override void OnTrimMemory (Android.Content.TrimMemory level) {
			base.OnTrimMemory (level);
		}
	}
}
