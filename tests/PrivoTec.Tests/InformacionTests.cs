/*
 * Drives the Información section: the nearby-store and nearby Wi-Fi finders with their maps,
 * picking a Wi-Fi zone from spinners, the session timer on a map, and the survey URL. Host.Gps
 * sets the simulated position and, once a map is open, moves the user's marker. Map markers are
 * read from GoogleMap.OnTop(). In these tests the first marker is the user's own position, titled
 * "Usted esta aquí", and places follow with titles of the form "id|name".
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Maps;
using Android.Locations;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Información: the store and Wi-Fi zone finders on their maps, and the survey URL.</summary>
    public class InformacionTests : AppFixture
    {
        private void AbrirInformacion()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Información");
            Assert.Equal("ActivityInformacion", Actividad);
        }

        [Fact]
        public void LasTiendasCercanasSonLasDelRecuadroConSuHorario()
        {
            // The position is set before the screen opens so the finder searches around it.
            Host.Gps(4.600, -74.080);
            AbrirInformacion();
            Host.Tap("btnTiendasCercanas");

            Assert.Equal("ActivityTiendasUbicacion", Actividad);
            // Only the two stores inside the box around the position are listed, after the user's
            // marker.
            Assert.Equal(new[] { "Usted esta aquí", "101|Tienda Centro", "102|Tienda Teusaquillo" }, GoogleMap.OnTop().Markers.Select(m => m.Title));
            // The user's marker snippet gives latitude and longitude with six decimals, one per
            // line.
            Assert.Equal("Dir: Lat 4.600000,\nLng -74.080000,\n", GoogleMap.OnTop().Markers[0].Snippet.Replace("\r", ""));
            Host.Tap("Tienda Centro");
            Assert.Contains("lblHorarioSede1 TextView \"L-V: 8:00 a.m. - 6:00 p.m.\"", Pantalla);
            // The schedule sheet shows no placeholder line for a day without hours.
            Assert.DoesNotContain("D: n/a", Pantalla);

            // Moving the position while the map is open updates the user's marker in place.
            Host.Gps(4.606, -74.075);
            Assert.Equal("4.606000,-74.075000", GoogleMap.OnTop().Markers[0].Position.ToString());
        }

        [Fact]
        public void ConElGpsApagadoLosMapasPidenEncenderloYLuegoMuestranLaUbicacion()
        {
            Host.Gps(4.600, -74.080);
            AbrirInformacion();
            // With GPS off, the finder sends the user to the system location settings instead of
            // showing the map.
            LocationManager.SetGpsEnabled(false);
            Host.Tap("btnTiendasCercanas");
            Assert.Contains(Host.OpenedOutside, o => o.Contains("LOCATION_SOURCE_SETTINGS"));
            LocationManager.SetGpsEnabled(true);
            Host.WaitIdle();
            // Once GPS is back on, the map appears with the user's marker plus the two stores.
            Assert.Equal(3, GoogleMap.OnTop().Markers.Count);

            Host.Back();
            LocationManager.SetGpsEnabled(false);
            Host.Tap("btnZonasWifiCercanas");
            LocationManager.SetGpsEnabled(true);
            Host.WaitIdle();
            Assert.Equal("Usted esta aquí", GoogleMap.OnTop().Markers[0].Title);
            // The Wi-Fi map must not stay on its loading text after GPS returns.
            Assert.DoesNotContain("Cargando", Pantalla);
        }

        [Fact]
        public void LaZonaWifiEscogidaEnLosSpinnersSaleEnSuMapa()
        {
            AbrirInformacion();
            // Picking spinner row 1 shows the zone's name, and the map then carries only that
            // zone's marker.
            Host.Pick("spinnerZonaWifi", 1);
            Assert.Contains("\"Parque de la 93\"", Pantalla);
            Host.Tap("btnVerZonaWifi");

            Assert.Equal("ActivityZonasWifi", Actividad);
            Assert.Equal("3|Parque de la 93", GoogleMap.OnTop().Markers.Single().Title);

            Host.Back();
            Host.Gps(4.606, -74.075);
            Host.Tap("btnZonasWifiCercanas");
            Assert.Equal("ActivityZonasWifiUbicacion", Actividad);
            Assert.Equal("Dir: Lat 4.606000,\nLng -74.075000,\n", GoogleMap.OnTop().Markers[0].Snippet.Replace("\r", ""));
            Host.Gps(4.600, -74.080);
            Assert.Equal("4.600000,-74.080000", GoogleMap.OnTop().Markers[0].Position.ToString());
        }

        [Fact]
        public void LaSesionSigueCorriendoEnElMapaDeLaZonaWifi()
        {
            AbrirInformacion();
            Host.Pick("spinnerZonaWifi", 1);
            // 1500 ms is set just before the map opens, so the 2 s sleep below outlasts it.
            SessionLoginController.Instance.TiempoSesion = 1500;
            Host.Tap("btnVerZonaWifi");

            Thread.Sleep(2000);
            Host.WaitIdle();
            Assert.Contains("Tu sesión ha expirado", Pantalla);
        }

        [Fact]
        public async Task LaEncuestaSinServicioAbreLaUltimaUrlRecibida()
        {
            // The backend answers with a relative path, and the URL returned ends with that path.
            Assert.EndsWith("/web/Encuesta", await PreguntameController.Instance.getUrlPreguntame());
            Backend.Program.Estado.Datos["preguntame"]["url"] = "web/Encuesta2";
            await PreguntameController.Instance.getUrlPreguntame();
            // With the survey entry removed, the service yields no URL, so the controller must
            // fall back to the last one it received, Encuesta2.
            Backend.Program.Estado.Datos.Remove("preguntame");

            Assert.EndsWith("/web/Encuesta2", await PreguntameController.Instance.getUrlPreguntame());
        }
    }
}
