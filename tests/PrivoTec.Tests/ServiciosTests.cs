/*
 * Checks the services and promotions screens through the device host, and that the services
 * controller refuses a line belonging to another user.
 */
using System.Threading.Tasks;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Mis servicios and promociones driven as the device drives them.</summary>
    public class ServiciosTests : AppFixture
    {
        [Fact]
        public void LosServiciosDeLaLineaAbrenSuEnlace()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Mis Servicios");
            Assert.Equal("ActivityMisServicios", Actividad);
            Assert.Contains("\"Buzón de voz\"", Pantalla);

            Host.Tap("Música");
            // Tapping a service opens its link outside the app, matched here by path suffix.
            Assert.Contains(Host.OpenedOutside, o => o.EndsWith("/web/Servicios/Musica"));
        }

        [Fact]
        public void LasPromocionesSonLasDelTipoDeLinea()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Promociones");
            Assert.Contains("Minutos ilimitados los domingos", Pantalla);

            // A cold restart to sign in as 2020, whose line type shows a different list of
            // promotions.
            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
            Ingresar("2020");
            Host.Tap("ACEPTAR");
            Host.Home();
            Host.Tap("Promociones");
            Assert.Contains("Paga tu factura a tiempo", Pantalla);
            Assert.DoesNotContain("Minutos ilimitados los domingos", Pantalla);
        }

        [Fact]
        public async Task LosServiciosDeUnaLineaAjenaNoSeEntregan()
        {
            // Signing in as 1010 first sets the session. 3002000002 is not one of 1010's lines, so
            // nothing is returned.
            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "1010", Password = "1234" });
            Assert.Null(await MisServiciosController.Instance.getMisServicios("3002000002"));
        }
    }
}
