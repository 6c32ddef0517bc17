/*
 * Shows the user's position and the stores near it on a Google map. OnCreate requests the map
 * asynchronously, picks a location provider and loads the store list from the local database.
 * OnResume registers this activity as the location listener and OnPause removes it. Each fix goes
 * through OnLocationChanged, which reverse-geocodes it, places or moves the user's pin, saves the
 * position as the last known one and adds markers for stores inside a small square around it.
 * GetInfoWindow draws the popup for both kinds of marker, telling them apart by the "Id|Name"
 * title that store markers carry. When geocoding fails more than once, the saved last location
 * stands in for the live fix.
 */
using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using PrivoTec.Utils;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using PrivoTec.Fragments;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Manager;
using System.Collections.Generic;
using System.Reflection;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Locations;
using System.Linq;
using System.Text;
using Android.Graphics;

namespace PrivoTec
{
    /// <summary>
    /// The screen is fixed in portrait and orientation changes are declared as handled by the
    /// activity, so Android does not recreate it on rotation and the map, pin and dialogs survive.
    /// </summary>
    [Activity(Theme = "@style/ThemeSELNORIA", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, MainLauncher = false)]
    public class ActivityTiendasUbicacion : ActionBarActivity, IOnMapReadyCallback, View.IOnClickListener, GoogleMap.IInfoWindowAdapter, ILocationListener
    {
        Android.Support.V7.Widget.Toolbar mToolbar;
        string str_volver;

        GoogleMap _Map;

        Typeface fontBold;
        Typeface fontRegular;
        Typeface fontLight;

        /// <summary>
        /// Every store read from the local database. It is filled only when OnCreate chose a
        /// provider, and GetInfoWindow searches it by Id to find a store's hours.
        /// </summary>
        List<TiendaEntity> listTiendas;

        LocationManager locationManager;
        /// <summary>
        /// Zero in both coordinates means no position has been shown yet; OnLocationChanged uses
        /// that to choose between creating the pin and moving it.
        /// </summary>
        double actualLat = 0;
        double actualLng = 0;
        string providerLocation;
        /// <summary>
        /// Options for the user's pin. Once this is non-null, pintarPin adds no further pin, and
        /// _pinActual is the marker that later fixes move.
        /// </summary>
        MarkerOptions _markerActual = null;
        Marker _pinActual;

        DialogGeneralCustomButton dialogSinUbicacion;
        /// <summary>
        /// Stores that already have a marker, kept so that repeated fixes do not add the same store
        /// twice. pintarTiendasCercanas only ever adds markers, so stores drawn for earlier
        /// positions stay on the map.
        /// </summary>
        List<TiendaEntity> listRenderTiendas;

        NetworkStatus _networkUtility;

        /// <summary>
        /// Loading dialog shown while waiting for location. Every path that ends the wait checks
        /// IsVisible before dismissing it.
        /// </summary>
        DialogCargando dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Activity_Tiendas_Ubicacion);
            // "view_atras" equal to "info_ConLogin" marks a screen opened inside a logged-in
            // session; the same check in OnResume and OnPause drives the session dialog. The
            // intent must carry this extra, since a null str_volver makes each Equals call throw.
            str_volver = this.Intent.GetStringExtra("view_atras");
            if (str_volver.Equals("info_ConLogin"))
            {
                SessionLoginController.Instance.Contexto = this;
                SessionLoginController.Instance.restartSessionTimer();
            }

            CustomTypeFace.Contexto = this;
            _networkUtility = new NetworkStatus();

            // Create your application here
            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_tiendas_ubicacion);
            SetSupportActionBar(mToolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.arrow_white);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            mToolbar.SetNavigationOnClickListener(this);
            CustomTypeFace.Contexto = this;
            fontBold = CustomTypeFace.SourceSansProBold;
            fontRegular = CustomTypeFace.SourceSansProRegular;
            fontLight = CustomTypeFace.SourceSansProLight;

            dialogSinUbicacion = new DialogGeneralCustomButton(this,
               "Ubicación no encontrada, Verifique si tiene conexion a Internet",
               "Cerrar",
               null, true);

            dialog = new DialogCargando(this);
            dialog.Show();

            try
            {
                locationManager = GetSystemService(Context.LocationService) as LocationManager;

                // The map arrives asynchronously in OnMapReady; until then _Map is null and
                // OnLocationChanged skips the fixes that arrive.
                if (_Map == null)
                {
                    FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map).GetMapAsync(this);
                }

                // With no accuracy or power requirement every provider qualifies, and the true
                // argument limits the list to providers that are currently enabled.
                var criteriaForLocationService = new Criteria
                {
                    Accuracy = Accuracy.NoRequirement,
                    PowerRequirement = Power.NoRequirement
                };

                IList<string> acceptableLocationProviders = locationManager.GetProviders(criteriaForLocationService, true);

                // The GPS check only gates the choice; the provider used is the first enabled one
                // in the list, which need not be GPS. For example, if the list starts with the
                // network provider, that is the one registered.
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
                        // Asks for fixes at most every 3000 ms with no minimum distance. OnResume
                        // registers the same listener again right after, with a 0 ms interval.
                        locationManager.RequestLocationUpdates(providerLocation, 3000, 0, this);

                        listTiendas = TiendaController.Instance.getSedesLocalDB();
                    }
                    else
                    {
                        // With no usable provider, providerLocation stays empty, so OnResume
                        // registers nothing and listTiendas stays null.
                        if (dialog.IsVisible())
                        {
                            dialog.Dismiss();
                        }
                    }
                }
                else
                {
                    // With GPS off, the settings screen opens and the loading dialog is left
                    // showing until OnResume dismisses it. OnResume registers updates from the GPS
                    // provider, so the first fix after the user turns it on loads the stores.
                    StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
                    providerLocation = LocationManager.GpsProvider;
                    listTiendas = TiendaController.Instance.getSedesLocalDB();
                }
            }
            catch (Java.Lang.OutOfMemoryError ex)
            {
                Android.Util.Log.Error("trace_error", ex.Message);
                if (dialog.IsVisible())
                {
                    dialog.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("trace_error1", ex.Message);
                if (dialog.IsVisible())
                {
                    dialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// Zoom level used when the camera centres on a fix. It starts at 14 and is overwritten
        /// with the map's current zoom on each later fix, so a zoom the user chose is kept.
        /// </summary>
        float _ZoomCamera = 14;

        /// <summary>
        /// Lets the first geocoding failure only be logged. It starts at 1, the first failure
        /// raises it to 2, and every failure after that falls back to the saved location.
        /// </summary>
        int countErrors = 1;

        /// <summary>
        /// Half-width in degrees of the square around the user inside which stores are drawn. At
        /// latitude 4.600 a store qualifies when its latitude lies strictly between 4.585 and
        /// 4.615, and the same test applies to longitude.
        /// </summary>
        double precision = 0.015;

        /// <summary>
        /// Handles the toolbar's up arrow, registered as navigation listener in OnCreate. As in
        /// OnBackPressed, the map's markers are cleared and the map disposed before the activity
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
            base.OnBackPressed();
            if (_Map != null)
            {
                _Map.Clear();
                _Map.Dispose();
            }
            Finish();
        }

        #region ILocationListener implementation

        /// <summary>
        /// Each fix is reverse-geocoded off the UI thread. Only a non-null first address updates
        /// the pin, camera, saved location and store markers; an empty result changes nothing.
        /// </summary>
        public async void OnLocationChanged(Location location)
        {
            // A null fix only shows a toast; no state changes.
            if (location == null)
            {
                Toast.MakeText(this, "No se encuentro su ubicación actual", ToastLength.Short).Show();
                return;
            }
            // Fixes that arrive before OnMapReady are dropped rather than queued, because every
            // step below draws on the map.
            if (_Map == null)
            {
                return;
            }

            // The geocoder is created on the first fix that gets this far and reused for all later
            // ones.
            if (geocoder == null)
            {
                geocoder = new Geocoder(this);
            }

            try
            {
                // Up to 12 addresses are requested, but only the first is used.
                var addressList = await geocoder.GetFromLocationAsync(location.Latitude, location.Longitude, 12);
                var address = addressList.FirstOrDefault();
                if (address != null)
                {
                    var sb = new StringBuilder();
                    // MaxAddressLineIndex is the highest index, so the loop runs up to it; every
                    // line ends with a comma and a newline.
                    for (var i = 0; i <= address.MaxAddressLineIndex; i++)
                    {
                        // For address lines "Calle 10" and "Centro" the text becomes "Calle 10,"
                        // and "Centro," on separate lines. This text goes into the pin snippet and
                        // the saved location.
                        sb.Append(address.GetAddressLine(i))
                            .AppendLine(",");
                    }

                    CameraUpdate updateMap;

                    // First fix: the pin is created and the camera jumps to it, then zooms to
                    // _ZoomCamera (14 unless a later fix changed it).
                    if (actualLat == 0 && actualLng == 0)
                    {
                        actualLat = location.Latitude;
                        actualLng = location.Longitude;

                        pintarPin(new LatLng(actualLat, actualLng), sb.ToString());

                        updateMap = CameraUpdateFactory.NewLatLng(new LatLng(actualLat, actualLng));
                        _Map.MoveCamera(updateMap);
                        _Map.AnimateCamera(CameraUpdateFactory.ZoomTo(_ZoomCamera));
                    }
                    else
                    {
                        actualLat = location.Latitude;
                        actualLng = location.Longitude;

                        // The pin already on the map moves to the new fix.
                        _pinActual.Position = new LatLng(actualLat, actualLng);
                        updateMap = CameraUpdateFactory.NewLatLng(new LatLng(actualLat, actualLng));

                        // The zoom is read before the camera moves, so ZoomTo animates to the
                        // level the map already has and the user's zoom is kept.
                        _ZoomCamera = _Map.CameraPosition.Zoom;
                        _Map.MoveCamera(updateMap);
                        _Map.AnimateCamera(CameraUpdateFactory.ZoomTo(_ZoomCamera));
                    }


                    // The position and address saved here are what the failure path below restores
                    // when geocoding fails again later.
                    TiendaController.Instance.guardarUltimaUbicacion(new UbicacionTiendaEntity()
                    {
                        Latitud = actualLat,
                        Longitud = actualLng,
                        Direccion = sb.ToString()
                    });

                    Android.Util.Log.Info("trace_geocoder", string.Format("Lat: {0}, Lng: {1}", location.Latitude.ToString(), location.Longitude.ToString()));
                    Android.Util.Log.Info("trace_geocoder1", sb.ToString());

                    // Runs on every successful fix, so stores near each new position are added to
                    // the ones already drawn.
                    pintarTiendasCercanas(actualLat, actualLng);

                    if (dialog.IsVisible())
                    {
                        dialog.Dismiss();
                    }
                }
            }
            catch (Exception ex)
            {
                if (dialog.IsVisible())
                {
                    dialog.Dismiss();
                }
                // Any exception in the try, including one from pintarTiendasCercanas, lands here.
                // Only the first is logged; from the second on, the saved location is shown
                // instead.
                if (countErrors <= 1)
                {

                    countErrors++;
                    Android.Util.Log.Error("tiendas: " + MethodBase.GetCurrentMethod().Name, ex.ToString());
                }
                else
                {
                    // pintarPin adds a pin only if none exists yet, so an existing pin stays where
                    // it was while the camera moves to the saved point. Setting actualLat and
                    // actualLng here also sends the next successful fix down the branch that moves
                    // the pin.
                    UbicacionTiendaEntity ult = TiendaController.Instance.getUltimaUbicacion();
                    if (ult != null)
                    {
                        actualLat = ult.Latitud;
                        actualLng = ult.Longitud;

                        pintarPin(new LatLng(ult.Latitud, ult.Longitud), ult.Direccion);

                        CameraUpdate updateMap = CameraUpdateFactory.NewLatLng(new LatLng(actualLat, actualLng));
                        _Map.MoveCamera(updateMap);
                        _Map.AnimateCamera(CameraUpdateFactory.ZoomTo(_ZoomCamera));

                        pintarTiendasCercanas(ult.Latitud, ult.Longitud);
                    }
                    else
                    {
                        // With no saved location to fall back on, the activity closes.
                        Finish();
                    }
                }
            }
        }

        /// <summary>
        /// Whenever the registered provider is switched off, a dialog with the no-internet message
        /// is shown. The activity stays open and its listener stays registered.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
            DialogGeneralCustomButton dialogSinInternet = new DialogGeneralCustomButton(this,
              ConstantsConfigurationList.MensajeSinConexionInternet,
              "CONTINUAR",
              null, true);
            dialogSinInternet.Show(FragmentManager, "dialog_sinInternet");
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras)
        {
        }

        #endregion

        #region IOnMapReadyCallback implementation

        /// <summary>
        /// Only stores the map. The pin and store markers appear with the next fix that
        /// OnLocationChanged accepts, since fixes that arrived earlier were dropped.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _Map = googleMap;
        }

        #endregion

        #region IInfoWindowAdapter implementation

        /// <summary>
        /// GetInfoWindow always returns a view, so the Maps API draws that view as the whole popup
        /// and does not fall back to this method.
        /// </summary>
        public Android.Views.View GetInfoContents(Marker marker)
        {
            return null;
        }

        public Android.Views.View GetInfoWindow(Marker marker)
        {

            Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.Activity_Gmaps_InfoWindow, null, false);
            TextView lblNombreSede = view.FindViewById<TextView>(Resource.Id.lblNombreSede);
            TextView lblDireccionSede = view.FindViewById<TextView>(Resource.Id.lblDireccionSede);
            TextView lblHorarioSede = view.FindViewById<TextView>(Resource.Id.lblHorarioSede1);
            TextView lblHorarioSede2 = view.FindViewById<TextView>(Resource.Id.lblHorarioSede2);
            TextView lblHorarioSede3 = view.FindViewById<TextView>(Resource.Id.lblHorarioSede3);

            lblNombreSede.SetTypeface(fontBold, fontBold.Style); lblDireccionSede.SetTypeface(fontRegular, fontRegular.Style);
            lblHorarioSede.SetTypeface(fontLight, fontLight.Style); lblHorarioSede2.SetTypeface(fontLight, fontLight.Style);
            lblHorarioSede3.SetTypeface(fontLight, fontLight.Style);

            // Store titles have the form "Id|Name": "27|Centro" gives id 27 and name "Centro", and
            // the id finds the store's hours in listTiendas. A title without a pipe, like the
            // user's pin, shows only title and snippet. Because the test is > 0, a pipe at index 0
            // also counts as no pipe.
            if (marker.Title.IndexOf("|") > 0)
            {
                lblNombreSede.Text = marker.Title.Substring(marker.Title.IndexOf("|") + 1, marker.Title.Length - marker.Title.IndexOf("|") - 1);
                lblDireccionSede.Text = marker.Snippet;

                Int32 id = Convert.ToInt32(marker.Title.Substring(0, marker.Title.IndexOf("|")));
                TiendaEntity infoT = listTiendas.Find(t => t.Id == id);
                // If no store matches the id, the hours labels keep what the layout gives them.
                if (infoT != null)
                {
                    // The weekday line is always shown, with only its prefix when no hours are
                    // stored. The Saturday and Sunday lines are hidden when empty or "n/a" in any
                    // letter case.
                    if (!string.IsNullOrEmpty(infoT.HorarioLunesViernes))
                    {
                        lblHorarioSede.Text = "L-V: " + infoT.HorarioLunesViernes;
                    }
                    else
                    {
                        lblHorarioSede.Text = "L-V: ";
                    }
                    if (!string.IsNullOrEmpty(infoT.HorarioSabados) && !infoT.HorarioSabados.ToLower().Equals("n/a"))
                    {
                        lblHorarioSede2.Visibility = ViewStates.Visible;
                        lblHorarioSede2.Text = "S: " + infoT.HorarioSabados;
                    }
                    else
                    {
                        lblHorarioSede2.Visibility = ViewStates.Gone;
                    }

                    if (!string.IsNullOrEmpty(infoT.HorarioDomingos) && !infoT.HorarioDomingos.ToLower().Equals("n/a"))
                    {
                        lblHorarioSede3.Visibility = ViewStates.Visible;
                        lblHorarioSede3.Text = "D: " + infoT.HorarioDomingos;
                    }
                    else
                    {
                        lblHorarioSede3.Visibility = ViewStates.Gone;
                    }
                }
            }
            else
            {
                lblNombreSede.Text = marker.Title;
                lblDireccionSede.Text = marker.Snippet;
                lblHorarioSede.Visibility = ViewStates.Gone;
                lblHorarioSede2.Visibility = ViewStates.Gone;
                lblHorarioSede3.Visibility = ViewStates.Gone;
            }

            return view;
        }

        #endregion

        #region Eventos Activity

        /// <summary>
        /// On every resume, including the first one right after OnCreate, a visible loading dialog
        /// is closed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Android.Util.Log.Debug("trace_OnResume", "OnResume_ActivityTiendasUbicación");

            if (dialog.IsVisible())
            {
                dialog.Dismiss();
            }

            // On session screens, this either shows the expired-session dialog or re-enables the
            // session dialog that OnPause turned off.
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

            // Registers for providerLocation with no minimum time or distance. For the same
            // listener this replaces the 3000 ms request from OnCreate, and OnPause removes it
            // again.
            if (!string.IsNullOrEmpty(providerLocation))
            {
                locationManager.RequestLocationUpdates(providerLocation, 0, 0, this);
            }

        }


        protected override void OnPause()
        {
            if (str_volver.Equals("info_ConLogin"))
            {
                Android.Util.Log.Debug("trace_OnPause", "OnPause_ActivityTiendasUbicación");
                SessionLoginController.Instance.ShowDialog = false;
            }
            base.OnPause();

            // Removing updates here means no fixes arrive while the activity is paused; OnResume
            // registers again.
            locationManager.RemoveUpdates(this);
        }

        #endregion

        #region Metodos privados

        /// <summary>
        /// Adds the user's pin only on the first call; later calls leave it untouched, and
        /// OnLocationChanged moves it through _pinActual. The address goes into the snippet with a
        /// "Dir: " prefix, or a not-found text when the address is empty.
        /// </summary>
        private void pintarPin(LatLng latlng, string dirActual)
        {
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
                _Map.SetInfoWindowAdapter(this);
            }
        }

        /// <summary>
        /// Adds a marker for each store inside the square window around the given point.
        /// </summary>
        private void pintarTiendasCercanas(double latitud, double longitud)
        {
            foreach (TiendaEntity item in listTiendas)
            {

                // Coordinates are stored as text and parsed with the invariant culture, so
                // "4.6097" reads as 4.6097 whatever the device locale. Text that does not parse
                // throws out of this loop.
                double lat = double.Parse(item.Lat, System.Globalization.CultureInfo.InvariantCulture);
                double lng = double.Parse(item.Lng, System.Globalization.CultureInfo.InvariantCulture);
                if (Math.Abs(latitud - lat) < precision && Math.Abs(longitud - lng) < precision)
                {
                    // Both branches add a marker the same way. The second creates
                    // listRenderTiendas for the first store in range; the first skips stores
                    // already in it by Id.
                    if (listRenderTiendas != null && listRenderTiendas.Count > 0)
                    {
                        if (listRenderTiendas.Find(t => t.Id.Equals(item.Id)) == null)
                        {
                            listRenderTiendas.Add(item);

                            LatLng pos = new LatLng(lat, lng);

                            MarkerOptions markerTiendas = new MarkerOptions();

                            markerTiendas.SetPosition(pos);
                            markerTiendas.SetTitle(item.Id.ToString() + "|" + item.NombreTienda);
                            markerTiendas.SetSnippet(item.Direccion);

                            // The controller's pin bitmap is used when it returns one; otherwise
                            // the bundled pin_tiendasetb drawable is used.
                            Bitmap pin = TiendaController.Instance.getPinTienda(this);
                            if (pin != null)
                            {
                                markerTiendas.SetIcon(BitmapDescriptorFactory.FromBitmap(pin));
                            }
                            else
                            {
                                markerTiendas.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_tiendasetb));
                            }
                            _Map.AddMarker(markerTiendas);
                            _Map.SetInfoWindowAdapter(this);
                        }
                    }
                    else
                    {
                        listRenderTiendas = new List<TiendaEntity>();
                        listRenderTiendas.Add(item);

                        LatLng pos = new LatLng(lat, lng);

                        MarkerOptions markerTiendas = new MarkerOptions();

                        markerTiendas.SetPosition(pos);
                        markerTiendas.SetTitle(item.Id.ToString() + "|" + item.NombreTienda);
                        markerTiendas.SetSnippet(item.Direccion);

                        Bitmap pin = TiendaController.Instance.getPinTienda(this);
                        if (pin != null)
                        {
                            markerTiendas.SetIcon(BitmapDescriptorFactory.FromBitmap(pin));
                        }
                        else
                        {
                            markerTiendas.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_tiendasetb));
                        }
                        _Map.AddMarker(markerTiendas);
                        _Map.SetInfoWindowAdapter(this);
                    }
                }


            }
        }

        Geocoder geocoder;

        #endregion

        /// <summary>
        /// Both memory callbacks only pass through to the base activity; no map or store state is
        /// released here.
        /// </summary>
        public override void OnLowMemory()
        {
            base.OnLowMemory();
        }

        public override void OnTrimMemory(Android.Content.TrimMemory level)
        {
            base.OnTrimMemory(level);
        }
    }

}
