/*
 * Drives the main screen for logged-in users: the navigation drawer and its stored selection,
 * switching lines from the action bar spinner, logging out, and the balance and plan dashboards.
 * Drawer entries are picked by index, 1 for Mi Consumo and 14 for Cerrar Sesión on the prepaid
 * menu. The logout tests shrink the session timer and then sleep past it, to show that logout
 * stopped the timer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.RESTSecurity;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>The main screen's drawer, line switch and logout, and the balance and plan dashboards.</summary>
    public class MainActivityTests : AppFixture
    {
        [Fact]
        public void ElMenuSeGuardaYLaOpcionElegidaAbreSuPantallaMarcada()
        {
            Ingresar("1010");
            Host.Home();
            Assert.Contains("txtItemMenu TextView \"Mi Consumo\"", Pantalla);

            // From now on the menu comes from the local copy.
            Backend.Program.Estado.Datos["menu"] = new JsonArray();
            // Index 1 is Mi Consumo; coming back, that entry is marked selected even though the
            // backend menu is now empty.
            Host.Pick("drawerPane", 1);
            Assert.Equal("ActivityMiPrepagoMiConsumo", Actividad);
            Host.Home();
            Assert.Contains("[1] LinearLayout [selected]\n      txtItemMenu TextView \"Mi Consumo\"", Pantalla.Replace("\r", ""));
            Assert.Contains("txtItemMenu TextView \"Cerrar Sesión\"", Pantalla);
        }

        [Fact]
        public void CambiarDeLineaConFavoritaLaSeleccionaYCargaElMenuDeSuTipo()
        {
            // With 3003000001 as the favourite, login opens on that prepaid line, shown at spinner
            // index 0.
            MisLineasController.Instance.saveMisLineas("3030", new List<MisLineasEntity> { new MisLineasEntity { Numero = "3003000001", IdTipoLinea = "2", Favorita = true } });
            Ingresar("3030");
            Assert.Equal("ActivityMiPrepago", Actividad);
            Assert.Contains("spinnerActionBar Spinner selected 0", Pantalla);

            // Index 2 is 3003000003; the switch is written to both the stored login and the stored
            // lines, where it becomes the only selected line.
            Host.Pick("spinnerActionBar", 2);
            Assert.Equal("3003000003", LoginController.Instance.getLoginLocalDB().LineaSeleccionada);
            Assert.Equal("3003000003", Assert.Single(MisLineasController.Instance.getMisLineasLocal("3030"), l => l.Seleccionada).Numero);
            Host.Home();
            // The menu is reloaded for the new line's type, so the prepaid-only entries disappear.
            Assert.Contains("txtItemMenu TextView \"Mi Plan\"", Pantalla);
            Assert.DoesNotContain("txtItemMenu TextView \"Mi Prepago\"", Pantalla);
        }

        [Fact]
        public void SalirPrepagoBorraTokenYLineasParaElContadorYVuelveAlLogin()
        {
            // 0.03 minutes is 1800 ms, shorter than the 2 s sleep below, so an expiry dialog would
            // appear if logout left the timer running.
            Backend.Program.Estado.Datos["sesion"]["tiempo"] = "0.03";
            Ingresar("1010");
            Host.Home();
            // Index 14 is the logout entry on this menu.
            Host.Pick("drawerPane", 14);

            Assert.Equal("ActivityAutenticacion", Actividad);
            Assert.Equal(string.Empty, TransportSecurityManager.Instance.tokenAuth);
            // Logout clears both the token and the user's stored lines.
            Assert.Empty(MisLineasController.Instance.getMisLineasLocal("1010"));
            Thread.Sleep(2000);
            Host.WaitIdle();
            Assert.DoesNotContain("Tu sesión ha expirado", Pantalla);

            Host.TypeText("textCedulaAuth", "1010");
            Host.TypeText("textContraseñaAuth", "1234");
            Host.Tap("buttonIngresarAuth");
            Assert.Equal("ActivityMiPrepago", Actividad);
            Host.Home();
            // After logging back in, no drawer entry is marked selected, so logout also cleared
            // the stored choice.
            Assert.DoesNotContain("[selected]", Pantalla);
        }

        [Fact]
        public void SalirDeCuentaControlDetieneElContador()
        {
            MisLineasController.Instance.saveMisLineas("3030", new List<MisLineasEntity> { new MisLineasEntity { Numero = "3003000003", IdTipoLinea = "3", Favorita = true } });
            Ingresar("3030");
            // 1500 ms against a 2 s sleep, as in the prepaid logout test.
            SessionLoginController.Instance.TiempoSesion = 1500;
            Host.Home();
            Host.Tap("Cerrar Sesión");

            Assert.Equal("ActivityAutenticacion", Actividad);
            Thread.Sleep(2000);
            Host.WaitIdle();
            Assert.False(SessionLoginController.Instance.SessionExpired);
        }

        [Fact]
        public void ConsultaTuSaldoMuestraElSaldoDeLaLinea()
        {
            // The balance is set before login so the dashboard reads it; the amount is shown
            // without thousands separators.
            Backend.Program.Estado.Linea("3001000001")["saldo"] = 12345;
            Ingresar("1010");
            Assert.Equal("ActivityMiPrepago", Actividad);
            Assert.Contains("txtSaldoRecarga TextView \"$12345\"", Pantalla);
            Assert.Contains("txtSaldoPromocional TextView \"500 MB + 30 MIN\"", Pantalla);
            Assert.Contains("\"Minutos: 45 min disponibles vence 2026-12-31\"", Pantalla);
        }

        [Fact]
        public void ConsultaTuPlanMuestraElPlanDeLaLinea()
        {
            Ingresar("2020");
            // The postpaid user must dismiss the post-login notice before the plan screen can be
            // checked.
            Host.Tap("ACEPTAR");
            Assert.Equal("ActivityMiPlan", Actividad);
            Assert.Contains("txtPlanNombre TextView \"Plan Ilimitado 20GB\"", Pantalla);
            Assert.Contains("txtPlanValor TextView \"$65000\"", Pantalla);
            Assert.Contains("\"Datos: 20 GB\"", Pantalla);
            Assert.Contains("\"Buzón de voz *123\"", Pantalla);
        }
    }
}
