/*
 * Checks the intro, login and session-expiry flow by tapping and typing through Host, as on the
 * device. Each Ingresar cédula leads to a different backend case. Host.Reset followed by
 * Host.Start simulates a fresh launch that keeps locally saved data.
 */
using System.Linq;
using System.Threading;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>The start, the login screen and the session timer, driven as the device drives them.</summary>
    public class AutenticacionTests : AppFixture
    {
        [Fact]
        public void ElPrimerInicioMuestraLaBienvenidaYLuegoElLoginConLaVersion()
        {
            // The first start's screen dump holds this LinearLayout entry; after returning with
            // Back, the intro's dump no longer has it.
            Assert.Contains("[4] LinearLayout", Pantalla);
            Host.Tap("btnIngresarIntro");
            Assert.Equal("ActivityAutenticacion", Actividad);
            Assert.Contains("\"Versión 1.0\"", Pantalla);

            Host.Back();
            Assert.Equal("ActivityIntroduccion", Actividad);
            Assert.DoesNotContain("[4] LinearLayout", Pantalla);
        }

        [Fact]
        public void ElPrepagoEntraASuTableroYGuardaElLoginLocal()
        {
            Ingresar("1010");
            Assert.Equal("ActivityMiPrepago", Actividad);
            // After login the intro is gone from the activity stack, and both the login and its
            // single line are saved locally.
            Assert.DoesNotContain(Host.Activities, a => a is ActivityIntroduccion);
            Assert.Equal("1010", LoginController.Instance.getLoginLocalDB().Usuario);
            Assert.Single(MisLineasController.Instance.getMisLineasLocal("1010"));
        }

        [Fact]
        public void ElPospagoEntraASuPlanYVariasLineasSinFavoritaAEscogerLinea()
        {
            Ingresar("2020");
            Assert.Contains("Tu factura de este mes ya está disponible.", Pantalla);
            Host.Tap("ACEPTAR");
            Assert.Equal("ActivityMiPlan", Actividad);
            Assert.NotNull(Host.Top.Intent.GetStringExtra("tipo_menu"));

            // Restarts the app so a second user can log in from the intro.
            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
            // 3030 has several lines and no favourite, so it lands on line choice with
            // escojer_linea set to "1".
            Ingresar("3030");
            Assert.Equal("ActivityMiCuenta2", Actividad);
            Assert.Equal("1", Host.Top.Intent.GetStringExtra("escojer_linea"));
        }

        [Fact]
        public void LosDatosVaciosOErradosYSinConexionMuestranSuMensaje()
        {
            Host.Tap("btnIngresarIntro");
            Host.Tap("buttonIngresarAuth");
            Assert.Contains("Oops, verifica los datos", Pantalla);
            Host.Tap("CONTINUAR");

            // The wrong password 9999 is rejected like empty fields. The cédula stays typed for
            // the next try, where only the missing network stops the correct 1234.
            Host.TypeText("textCedulaAuth", "1010");
            Host.TypeText("textContraseñaAuth", "9999");
            Host.Tap("buttonIngresarAuth");
            Assert.Contains("Oops, verifica los datos", Pantalla);
            Host.Tap("CONTINUAR");

            Host.Net(false);
            Host.TypeText("textContraseñaAuth", "1234");
            Host.Tap("buttonIngresarAuth");
            Assert.Equal("ActivityAutenticacion", Actividad);
            Assert.Contains("se presentó un inconveniente", Pantalla);
        }

        [Fact]
        public void SinLineasOfreceElEnlaceDeLosAsesores()
        {
            // 4040 has no lines; accepting the notice opens the advisors' web page outside the
            // app.
            Ingresar("4040");
            Assert.Contains("No tienes líneas asociadas", Pantalla);
            Host.Tap("ACEPTAR");
            Assert.Contains(Host.OpenedOutside, o => o.Contains("/web/Asesores"));
        }

        [Fact]
        public void RecordarmeLlenaElSiguienteInicioYElOjoMuestraYOcultaLaClave()
        {
            Host.Tap("btnIngresarIntro");
            // The password starts masked, and each tap on the eye toggles the masking.
            Assert.Contains("textContraseñaAuth EditText \"\" (masked)", Pantalla);
            Host.Tap("imgVerPassword");
            Assert.DoesNotContain("(masked)", Pantalla);
            Host.Tap("imgVerPassword");
            Assert.Contains("(masked)", Pantalla);
            Host.TypeText("textCedulaAuth", "1010");
            Host.TypeText("textContraseñaAuth", "1234");
            // Checking Recordarme makes the next launch prefill the cédula, which the restart
            // below checks.
            Host.Tap("radioRecordarme");
            Host.Tap("buttonIngresarAuth");

            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
            Host.Tap("btnIngresarIntro");
            Assert.Contains("textCedulaAuth EditText \"1010\"", Pantalla);
            Host.Tap("labelOlvidatuContraseña");
            Assert.Contains(Host.OpenedOutside, o => o.Contains("/web/RecordarContrasena"));
        }

        [Fact]
        public void AlExpirarLaSesionElAvisoVuelveAlLogin()
        {
            // A tiny session time lets the timer run out within the 1.5 s sleep. WaitIdle then
            // lets its posted work finish before the screen is read.
            Backend.Program.Estado.Datos["sesion"]["tiempo"] = "0.01";
            Ingresar("1010");
            Thread.Sleep(1500);
            Host.WaitIdle();
            Assert.Contains("Tu sesión ha expirado", Pantalla);
            Host.Tap("CONTINUAR");
            Assert.Equal("ActivityAutenticacion", Actividad);
        }
    }
}
