/*
 * Information screen built from two downloads: all stores and all Wi-Fi zones. The store spinners
 * cascade department, municipality, store, each list derived in memory from sedes by grouping or
 * filtering on codes. The Wi-Fi zone spinner feeds a site spinner the same way from zonas.
 * Handlers are attached before the downloads, and the first adapters are set only after both
 * finish. The map buttons go through abrirMapa, and the Pregúntame button opens its dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using PrivoTec.Adapters;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using static PrivoTec.Entity.Enumeradores;

namespace PrivoTec
{
	/// <summary>
	/// Información: buscador de tiendas (departamento, municipio, sede), buscador de zonas Wi-Fi
	/// (zona, sitio), los mapas de lo cercano y la encuesta Pregúntame.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityInformacion : MainActivity
	{
		private Spinner spinnerDepartamento, spinnerMunicipio, spinnerSede, spinnerZonaWifi, spinnerSitioWifi;
		private TextView lblDireccionTienda, lblHorarioTienda;
		private List<TiendaEntity> sedes = new List<TiendaEntity>();
		private List<ZonaWifiEntity> zonas = new List<ZonaWifiEntity>();

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.Activity_Informacion, FindViewById<FrameLayout>(Resource.Id.content_frame));
			spinnerDepartamento = FindViewById<Spinner>(Resource.Id.spinnerDepartamento);
			spinnerMunicipio = FindViewById<Spinner>(Resource.Id.spinnerMunicipio);
			spinnerSede = FindViewById<Spinner>(Resource.Id.spinnerSede);
			spinnerZonaWifi = FindViewById<Spinner>(Resource.Id.spinnerZonaWifi);
			spinnerSitioWifi = FindViewById<Spinner>(Resource.Id.spinnerSitioWifi);
			lblDireccionTienda = FindViewById<TextView>(Resource.Id.lblDireccionTienda);
			lblHorarioTienda = FindViewById<TextView>(Resource.Id.lblHorarioTienda);

			// Cada spinner llena el siguiente con lo que cuelga de lo escogido
			spinnerDepartamento.ItemSelected += (s, e) =>
			{
				// Municipalities are the chosen department's stores grouped by CodCiudad, each
				// named after the first store of its group, so two stores in the same city give a
				// single entry.
				string depto = ((SpinnerDepartamentoAdapter)spinnerDepartamento.Adapter).GetItemAtPosition(e.Position).Id;
				spinnerMunicipio.Adapter = new SpinnerMunicipioAdapter(this, 0, sedes.Where(t => t.CodDpto == depto).GroupBy(t => t.CodCiudad)
					.Select(g => new MunicipioEntity { Id = g.Key, Municipio = g.First().Ciudad, Departamento = depto }).ToList(), 10, true);
			};
			spinnerMunicipio.ItemSelected += (s, e) =>
			{
				string ciudad = ((SpinnerMunicipioAdapter)spinnerMunicipio.Adapter).GetItemAtPosition(e.Position).Id;
				// The store spinner lists every store whose CodCiudad matches, one entry per store
				// with no grouping.
				spinnerSede.Adapter = new SpinnerSedeTiendaAdapter(this, 0, sedes.Where(t => t.CodCiudad == ciudad).ToList(), 10);
			};
			spinnerSede.ItemSelected += (s, e) =>
			{
				TiendaEntity sede = ((SpinnerSedeTiendaAdapter)spinnerSede.Adapter).GetItemAtPosition(e.Position);
				lblDireccionTienda.Text = sede.Direccion;
				// The schedule is shown as three lines, weekdays, Saturday and Sunday, in that
				// order.
				lblHorarioTienda.Text = "L-V: " + sede.HorarioLunesViernes + "\nS: " + sede.HorarioSabados + "\nD: " + sede.HorarioDomingos;
			};
			spinnerZonaWifi.ItemSelected += (s, e) =>
			{
				string zona = ((SpinnerZonaWifiSitioAdapter)spinnerZonaWifi.Adapter).GetItemAtPosition(e.Position).IdZona;
				// The site spinner gets every zonas row with the chosen IdZona and reuses the same
				// adapter type in Sitios mode.
				spinnerSitioWifi.Adapter = new SpinnerZonaWifiSitioAdapter(this, 0, zonas.Where(z => z.IdZona == zona).ToList(), 10, SpinnerZonas.Sitios);
			};

			FindViewById<Button>(Resource.Id.btnTiendasCercanas).Click += (s, e) => abrirMapa(typeof(ActivityTiendasUbicacion), null);
			FindViewById<Button>(Resource.Id.btnZonasWifiCercanas).Click += (s, e) => abrirMapa(typeof(ActivityZonasWifiUbicacion), null);
			FindViewById<Button>(Resource.Id.btnVerZonaWifi).Click += (s, e) =>
			{
				// Nothing opens until a zone has filled the site spinner and a site position is
				// selected.
				if (spinnerSitioWifi.Adapter != null && spinnerSitioWifi.SelectedItemPosition >= 0)
				{
					abrirMapa(typeof(ActivityZonasWifi), ((SpinnerZonaWifiSitioAdapter)spinnerSitioWifi.Adapter).GetItemAtPosition(spinnerSitioWifi.SelectedItemPosition));
				}
			};
			FindViewById<Button>(Resource.Id.btnPreguntame).Click += (s, e) => new DialogoPreguntame(this).Show(FragmentManager, "dialog_preguntame");

			DialogCargando cargando = new DialogCargando(this);
			cargando.Show();
			// Both downloads run one after the other behind the same loading dialog, and their
			// lists replace the empty ones from the field initializers.
			sedes = await TiendaController.Instance.descargarSedes();
			zonas = await ZonasWifiController.Instance.descargarZonas();
			cargando.Dismiss();

			// Departments are the stores grouped by CodDpto. Once this adapter is set, Android
			// reports the first entry as selected, which runs the handler above and fills the
			// municipality spinner.
			spinnerDepartamento.Adapter = new SpinnerDepartamentoAdapter(this, 0, sedes.GroupBy(t => t.CodDpto)
				.Select(g => new DepartamentoEntity { Id = g.Key, Departamento = g.First().Departamento }).ToList(), 10, true);
			// One row per IdZona, with the first site of each zone standing for it; the Zonaswifi
			// mode distinguishes this use of the adapter from the site list.
			spinnerZonaWifi.Adapter = new SpinnerZonaWifiSitioAdapter(this, 0, zonas.GroupBy(z => z.IdZona).Select(g => g.First()).ToList(), 10, SpinnerZonas.Zonaswifi);
		}

		/// <summary>
		/// Abre un mapa desde la sesión iniciada; la zona escogida viaja como JSON
		/// </summary>
		private void abrirMapa(Type actividad, ZonaWifiEntity zona)
		{
			// Every map receives view_atras set to "info_ConLogin"; search_zonas is added only
			// when the site button supplies a zone, so the nearby-map buttons send none.
			Intent intent = new Intent(this, actividad);
			intent.PutExtra("view_atras", "info_ConLogin");
			if (zona != null)
			{
				intent.PutExtra("search_zonas", JsonConvert.SerializeObject(zona));
			}
			StartActivity(intent);
		}
	}
}
