/*
 * Calls the login, session and local-storage controllers directly against the backend, without
 * screens. A successful validarUsuarioyPasswordToken stores the token and fingerprint that later
 * calls such as getTimeSessionExpired and GetMessage depend on, so those calls come after it. The
 * last two tests cover the single stored login record and the per-user list of local lines.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.RESTSecurity;
using Xunit;

namespace PrivoTec.Tests
{
    public class LoginControllerTests : BackendFixture
    {
        [Fact]
        public async Task BuenLoginDevuelveLineasYCuentaYGuardaElToken()
        {
            LoginEntity login = await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "3030", Password = "1234" });

            Assert.True(login.login);
            Assert.Equal("carla@correo.test", login.Settings.Mail);
            // Lines arrive in the backend's order, with type ids 2, 1 and 3 for user 3030.
            Assert.Equal(new[] { "2", "1", "3" }, login.Lineas.Select(l => l.IdTipoLinea));
            Assert.False(string.IsNullOrEmpty(LoginController.Instance.getTokenAuth()));
            Assert.False(string.IsNullOrEmpty(LoginController.Instance.getFingerPrint()));
            // The stored token opens the session calls; the session time (minutes) reaches the timer.
            Assert.Equal("5", (await LoginController.Instance.getTimeSessionExpired()).Tiempo);
            // 5 minutes becomes 5 × 60000 = 300000 ms on the timer.
            Assert.Equal(5 * 60000, SessionLoginController.Instance.TiempoSesion);
        }

        [Fact]
        public async Task ClaveErradaDaAuthentication01()
        {
            LoginEntity login = await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "1010", Password = "9999" });

            Assert.False(login.login);
            // A wrong password returns a failed login with the code Authentication01 and no lines.
            Assert.Equal("Authentication01", login.mensaje);
            Assert.Null(login.Lineas);
        }

        [Fact]
        public async Task TokenNoEmitidoNoAbreLaSesion()
        {
            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "1010", Password = "1234" });
            // A token the backend never issued makes the session call return null.
            TransportSecurityManager.Instance.tokenAuth = "inventado";

            Assert.Null(await LoginController.Instance.getTimeSessionExpired());
        }

        [Fact]
        public async Task AvisoDelUsuarioDespuesDelLogin()
        {
            string aviso = null;
            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "2020", Password = "1234" });
            // GetMessage writes the last logged-in user's notice through the ref argument: 2020
            // gets the bill notice, and 1010 gets "No mostrar".
            LoginController.Instance.GetMessage(ref aviso);
            Assert.Equal("Tu factura de este mes ya está disponible.", aviso);

            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "1010", Password = "1234" });
            LoginController.Instance.GetMessage(ref aviso);
            Assert.Equal("No mostrar", aviso);
        }

        [Fact]
        public void SeGuardaUnSoloLoginLocalYSeSerializa()
        {
            // Nothing is stored before the first save, and the second save replaces the first, so
            // only 2020 remains.
            Assert.Null(LoginController.Instance.getLoginLocalDB());
            LoginController.Instance.saveLoginLocalDB(new LoginEntityLocalDB { Usuario = "1010", Password = "1234", Email = "ana@correo.test" });
            LoginController.Instance.saveLoginLocalDB(new LoginEntityLocalDB { Usuario = "2020", Password = "1234" });

            LoginEntityLocalDB guardado = LoginController.Instance.getLoginLocalDB();
            Assert.Equal("2020", guardado.Usuario);
            // The serialized form names the user field Cedula.
            Assert.Contains("\"Cedula\":\"2020\"", JsonConvert.SerializeObject(guardado));
        }

        [Fact]
        public void GuardarLineasReemplazaLasDelUsuarioConSusMarcas()
        {
            // Each save replaces the user's whole list, so only 3003000002 survives, with both of
            // its flags; limpiarDatosMisLineasLocal then empties the list.
            MisLineasController.Instance.saveMisLineas("3030", new[] { new MisLineasEntity { Numero = "3003000001" }, new MisLineasEntity { Numero = "3003000002" } }.ToList());
            MisLineasController.Instance.saveMisLineas("3030", new[] { new MisLineasEntity { Numero = "3003000002", Favorita = true, Seleccionada = true } }.ToList());

            MisLineasEntity linea = Assert.Single(MisLineasController.Instance.getMisLineasLocal("3030"));
            Assert.True(linea.Favorita && linea.Seleccionada);
            MisLineasController.Instance.limpiarDatosMisLineasLocal("3030");
            Assert.Empty(MisLineasController.Instance.getMisLineasLocal("3030"));
        }
    }
}
