/*
 * Shows one Wi-Fi zone, passed as JSON in the "search_zonas" intent extra, as a single marker on a
 * Google map. OnCreate sets up the toolbar and session handling, warns when there is no internet
 * connection, requests the map and deserializes the zone. OnMapReady then places the marker,
 * centres the camera at zoom 16 and installs the popup adapter. The popup uses the same layout as
 * the stores map but hides all three hours lines. The "view_atras" extra decides whether the
 * screen takes part in the logged-in session handling.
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
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Locations;
using Android.Graphics;
using System.Globalization;
using Newtonsoft.Json;

namespace PrivoTec {
  [Activity(Theme = "@style/ThemeSELNORIA", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, MainLauncher = false)]
  public class ActivityZonasWifi : ActionBarActivity, IOnMapReadyCallback, View.IOnClickListener, GoogleMap.IInfoWindowAdapter {
    Android.Support.V7.Widget.Toolbar mToolbar;
    string str_volver;

    GoogleMap mMap;

    Typeface fontBold;
    Typeface fontRegular;
    Typeface fontLight;

    string tipo_search;
    /// <summary>
    /// Zone to show. It is read from the intent in OnCreate and used by OnMapReady to place the
    /// marker.
    /// </summary>
    ZonaWifiEntity zonaWifi;

    NetworkStatus _networkUtility;

    protected override void OnCreate(Bundle savedInstanceState) {
      base.OnCreate(savedInstanceState);

      SetContentView(Resource.Layout.Activity_Zonas_Wifi);
      // The intent must carry "view_atras": a null str_volver makes the Equals calls here and in
      // OnPause and OnResume throw.
      str_volver = this.Intent.GetStringExtra("view_atras");
      if (str_volver.Equals("info_ConLogin")) {
        SessionLoginController.Instance.Contexto = this;
        SessionLoginController.Instance.restartSessionTimer();
      }

      CustomTypeFace.Contexto = this;
      _networkUtility = new NetworkStatus();

      // Create your application here
      mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_zona_wifi);
      SetSupportActionBar(mToolbar);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      SupportActionBar.SetHomeButtonEnabled(true);
      SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.arrow_white);
      SupportActionBar.SetDisplayShowTitleEnabled(false);
      mToolbar.SetNavigationOnClickListener(this);
      CustomTypeFace.Contexto = this;
      // The session timer is stopped only when the screen is not opened from "info_ConLogin".
      if (!str_volver.Equals("info_ConLogin")) {
        SessionLoginController.Instance.stopSessionTimer();
      }
      fontBold = CustomTypeFace.SourceSansProBold;
      fontRegular = CustomTypeFace.SourceSansProRegular;
      fontLight = CustomTypeFace.SourceSansProLight;

      // The connection check only warns; the map is still requested and the zone still loaded when
      // offline.
      if (!_networkUtility.existeConexionInternet(this)) {
        DialogGeneralCustomButton dialogSinInternet = new DialogGeneralCustomButton(this,
          ConstantsConfigurationList.MensajeSinConexionInternet,
          "CONTINUAR",
          null, true);
        dialogSinInternet.Show(FragmentManager, "dialog_sinInternet");
      }

      setUpMap();
      // OnMapReady dereferences zonaWifi, so this must have run before the map callback is
      // handled. The extra must hold JSON for a ZonaWifiEntity.
      zonaWifi = JsonConvert.DeserializeObject<ZonaWifiEntity>(this.Intent.GetStringExtra("search_zonas"));
    }

    void setUpMap() {
      if (mMap == null) {
        FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map).GetMapAsync(this);
      }
    }

    public void OnMapReady(GoogleMap googleMap) {
      mMap = googleMap;

      MarkerOptions markerTiendas;
      // Latitud and Longitud are text parsed with the invariant culture, so the decimal separator
      // must be a dot, as in "4.6097".
      LatLng pos = new LatLng(double.Parse(zonaWifi.Latitud, System.Globalization.CultureInfo.InvariantCulture), double.Parse(zonaWifi.Longitud, System.Globalization.CultureInfo.InvariantCulture));

      markerTiendas = new MarkerOptions();
      markerTiendas.SetPosition(pos);
      // The "Id|Name" title lets GetInfoWindow split out the name shown in the popup.
      markerTiendas.SetTitle(zonaWifi.Id + "|" + zonaWifi.NombreSitio);
      markerTiendas.SetSnippet(zonaWifi.Direccion);

      Bitmap pin = ZonasWifiController.Instance.getPinZonasWifi(this);
      if (pin != null) {
        markerTiendas.SetIcon(BitmapDescriptorFactory.FromBitmap(pin));
      } else {
        markerTiendas.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_zonaswifi));
      }
      mMap.AddMarker(markerTiendas);

      // Centres on the zone at zoom 16 without animation.
      CameraUpdate updateMap = CameraUpdateFactory.NewLatLngZoom(pos, 16);
      mMap.MoveCamera(updateMap);
      mMap.SetInfoWindowAdapter(this);
    }


    #region IInfoWindowAdapter implementation

    public Android.Views.View GetInfoContents(Marker marker) {
      return null;
    }

    public Android.Views.View GetInfoWindow(Marker marker) {
      Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.Activity_Gmaps_InfoWindow, null, false);
      TextView lblNombreSede = view.FindViewById<TextView>(Resource.Id.lblNombreSede);
      TextView lblDireccionSede = view.FindViewById<TextView>(Resource.Id.lblDireccionSede);
      TextView lblHorarioSede = view.FindViewById<TextView>(Resource.Id.lblHorarioSede1);
      TextView lblHorarioSede2 = view.FindViewById<TextView>(Resource.Id.lblHorarioSede2);
      TextView lblHorarioSede3 = view.FindViewById<TextView>(Resource.Id.lblHorarioSede3);

      lblNombreSede.SetTypeface(fontBold, fontBold.Style); lblDireccionSede.SetTypeface(fontRegular, fontRegular.Style);
      lblHorarioSede.SetTypeface(fontLight, fontLight.Style); lblHorarioSede2.SetTypeface(fontLight, fontLight.Style);
      lblHorarioSede3.SetTypeface(fontLight, fontLight.Style);


      // Expects a pipe in the title, which the only marker, built in OnMapReady, always has. For
      // "12|Plaza" the popup shows "Plaza" above the zone's address snippet.
      lblNombreSede.Text = marker.Title.Substring(marker.Title.IndexOf("|") + 1, marker.Title.Length - marker.Title.IndexOf("|") - 1);
      lblDireccionSede.Text = marker.Snippet;

      int id = Convert.ToInt32(marker.Title.Substring(0, marker.Title.IndexOf("|")));

      // Zones have no hours, so all three hours lines are hidden.
      lblHorarioSede.Visibility = ViewStates.Gone;
      lblHorarioSede2.Visibility = ViewStates.Gone;
      lblHorarioSede3.Visibility = ViewStates.Gone;
      return view;
    }

    #endregion

    #region Eventos Marcador
    void MMap_MarkerDragEnd(object sender, GoogleMap.MarkerDragEndEventArgs e) {
    }
    #endregion

    /// <summary>
    /// Toolbar up arrow: closes the screen without clearing the map.
    /// </summary>
    public void OnClick(View v) {
      this.Finish();
    }


    #region Eventos Activity

    protected override void OnPause() {
      if (str_volver.Equals("info_ConLogin")) {
        Android.Util.Log.Debug("trace_OnPause", "OnPause_ActivityZonasWifi");
        SessionLoginController.Instance.ShowDialog = false;
      }
      base.OnPause();
    }

    /// <summary>
    /// On session screens, this either shows the expired-session dialog or re-enables the session
    /// dialog that OnPause turned off, before base.OnResume runs.
    /// </summary>
    protected override void OnResume() {
      Android.Util.Log.Debug("trace_OnResume", "OnResume_ActivityZonasWifi");
      if (str_volver.Equals("info_ConLogin")) {
        if (SessionLoginController.Instance.SessionExpired) {
          SessionLoginController.Instance.showDialogSessionExpired();
        } else {
          SessionLoginController.Instance.ShowDialog = true;
        }
      }
      base.OnResume();
    }

    #endregion
  }
}
