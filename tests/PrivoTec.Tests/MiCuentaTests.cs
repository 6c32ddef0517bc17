/*
 * Drives the My Account screen through the device host for choosing a line, editing the profile
 * and switching notifications, and calls the password-reset controller directly. Each test checks
 * the outcome on screen, in local storage and in the backend's in-memory state, which is read
 * through Backend.Program.Estado. AbrirMiCuenta signs in and reaches the account screen from Home.
 * UsuarioEnServicio reads a user's record as the service holds it, so assertions see what was
 * really stored rather than what the form shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>My account: choosing the line, the account update, notifications, and the password reset calls.</summary>
    public class MiCuentaTests : AppFixture
    {
        private static JsonObject UsuarioEnServicio(string cedula)
        {
            return Backend.Program.Estado.Usuario(cedula);
        }

        private void AbrirMiCuenta(string cedula)
        {
            Ingresar(cedula);
            Host.Home();
            Host.Tap("Configuración");
            // Every test that uses this helper fails here if Configuración does not open
            // ActivityMiCuenta2, rather than failing later on a missing view.
            Assert.Equal("ActivityMiCuenta2", Actividad);
        }

        [Fact]
        public void EscogerLineaLaDejaFavoritaAbreSuTableroYElSiguienteLoginVaDirecto()
        {
            Ingresar("3030");
            Assert.Equal("ActivityMiCuenta2", Actividad);

            // Picking the first row both marks that line and opens its prepaid board.
            Host.Pick("listLineasMiCuenta", 0);

            Assert.Equal("ActivityMiPrepago", Actividad);
            // Single also proves that after the pick, exactly one of 3030's lines is favourite in
            // local storage.
            MisLineasEntity linea = MisLineasController.Instance.getMisLineasLocal("3030").Single(l => l.Favorita);
            Assert.True(linea.Seleccionada);
            Assert.Equal("3003000001", LoginController.Instance.getLoginLocalDB().LineaSeleccionada);

            // Reset and a new Start act as a cold launch. The stored favourite and selected line
            // must survive it so that the next login skips the chooser.
            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
            Ingresar("3030");
            Assert.Equal("ActivityMiPrepago", Actividad);
        }

        [Fact]
        public void CambiarCorreoYCiudadSeGuardaEnElServicio()
        {
            AbrirMiCuenta("1010");
            // The screen dump lists each view as id, type and quoted text, so this checks that the
            // e-mail field is prefilled from the account.
            Assert.Contains("textCorreoMiCuenta EditText \"ana@correo.test\"", Pantalla);
            Host.TypeText("textCorreoMiCuenta", "ana.perez@correo.test");
            Host.Pick("spinnerDepartamento", 2);
            Host.Pick("spinnerMunicipio", 1);
            // The invoice-type spinner cannot be picked here. The host call fails with a
            // DeviceException, which reflection wraps in a TargetInvocationException.
            Assert.IsType<Host.DeviceException>(Assert.Throws<TargetInvocationException>(() => Host.Pick("spinnerTipoFactura", 1)).InnerException);

            Host.Tap("btnGuardarMiCuenta");

            Assert.Contains("Tus datos fueron actualizados.", Pantalla);
            // Mail and city are read from the service record rather than the form, so they must
            // have reached the backend. The city id is then checked in the local copy too.
            Assert.Equal("ana.perez@correo.test", UsuarioEnServicio("1010")["mail"].GetValue<string>());
            Assert.Equal("76520", UsuarioEnServicio("1010")["ciudadId"].GetValue<string>());
            Assert.Equal("76520", ConfiguracionMiCuentaController.Instance.getMiCuentaLocal().CiudadId);
        }

        [Fact]
        public void UnCorreoInvalidoNoSeGuarda()
        {
            AbrirMiCuenta("1010");
            // The address has no dot after the at sign. Both the service record and the local copy
            // must keep the old address.
            Host.TypeText("textCorreoMiCuenta", "ana@correo");

            Host.Tap("btnGuardarMiCuenta");

            Assert.Contains("El correo electrónico no es válido.", Pantalla);
            Assert.Equal("ana@correo.test", UsuarioEnServicio("1010")["mail"].GetValue<string>());
            Assert.Equal("ana@correo.test", ConfiguracionMiCuentaController.Instance.getMiCuentaLocal().Mail);
        }

        [Fact]
        public void ApagarLasNotificacionesQuitaLasLineasDelHub()
        {
            AbrirMiCuenta("1010");
            // [x] in the dump marks a checked box, so notifications start switched on for 1010.
            Assert.Contains("checkNotificaciones CheckBox \"Recibir notificaciones\" [x]", Pantalla);

            Host.Tap("checkNotificaciones");

            // Unchecking updates the local notification control and empties the Tags of the single
            // hub registration in the backend list registrosHub.
            Assert.False(MensajesController.Instance.getInfoControlNotifications("1010").RecibirNotificaciones);
            JsonObject registro = Backend.Program.Estado.Lista("registrosHub").OfType<JsonObject>().Single();
            Assert.Equal("[]", registro["Tags"].ToJsonString());
            Assert.IsType<Host.DeviceException>(Assert.Throws<TargetInvocationException>(() => Host.Push(new Dictionary<string, string> { { "linea", "3001000001" }, { "message", "Hola" } })).InnerException);
        }

        [Fact]
        public async Task ElCodigoEnviadoAlCorreoCambiaLaClave()
        {
            // Across these two tests, ResetPassword00 means success, ResetPassword01 an e-mail
            // that is not the user's, and ResetPassword02 a wrong code.
            MensajesAppEntity enviado = await RestablecerPasswordController.Instance.validarUsuarioeEmail(new RestablecerPassEntity { Usuario = "2020", Email = "bruno@correo.test" });
            Assert.Equal("ResetPassword00", enviado.Codigo);
            // The sent code is taken from the user's backend record under codigoClave.
            string codigo = UsuarioEnServicio("2020")["codigoClave"].GetValue<string>();

            MensajesAppEntity cambio = await RestablecerPasswordController.Instance.cambiarClave(new RestablecerPassEntity { Usuario = "2020", Codigo = codigo, NewPassword = "5678" });

            Assert.Equal("ResetPassword00", cambio.Codigo);
            // The change is checked through a real login: the new password works and the old 1234
            // no longer does.
            Assert.True((await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "2020", Password = "5678" })).login);
            Assert.False((await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "2020", Password = "1234" })).login);
        }

        [Fact]
        public async Task CorreoAjenoOCodigoErradoNoCambianLaClave()
        {
            MensajesAppEntity ajeno = await RestablecerPasswordController.Instance.validarUsuarioeEmail(new RestablecerPassEntity { Usuario = "2020", Email = "ana@correo.test" });
            Assert.Equal("ResetPassword01", ajeno.Codigo);

            // A valid request comes first, so a code is pending and the refusal that follows comes
            // from the mismatched code alone.
            await RestablecerPasswordController.Instance.validarUsuarioeEmail(new RestablecerPassEntity { Usuario = "2020", Email = "bruno@correo.test" });
            MensajesAppEntity errado = await RestablecerPasswordController.Instance.cambiarClave(new RestablecerPassEntity { Usuario = "2020", Codigo = "000000x", NewPassword = "5678" });

            Assert.Equal("ResetPassword02", errado.Codigo);
            // The old password still logs in, so the wrong code changed nothing.
            Assert.True((await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "2020", Password = "1234" })).login);
        }
    }
}
