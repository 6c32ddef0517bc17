/*
 * Registers a new user from the login screen's link. A successful registration returns to login,
 * where the new user has no lines yet, while a malformed e-mail and an existing document are
 * refused. Llenar fills every field and accepts the terms, leaving only the submit tap to each
 * test.
 */
using Android.App;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Registration from the login screen's link, driven as the device drives it.</summary>
    public class RegistroTests : AppFixture
    {
        private void Llenar(string documento, string correo)
        {
            Host.Tap("btnIngresarIntro");
            Host.Tap("labelRegistrarme");
            Host.TypeText("textRegistroNombres", "Elena");
            Host.TypeText("textRegistroPrimerApellido", "Soto");
            Host.TypeText("textRegistroNumeroDocumento", documento);
            Host.TypeText("textRegistroEmail", correo);
            Host.TypeText("textRegistroPassword", "abcd");
            Host.TypeText("textRegistroConfirmPassword", "abcd");
            Host.Tap("checkRegistroTerminos");
        }

        [Fact]
        public void ElUsuarioRegistradoVuelveAlLoginEIngresa()
        {
            Llenar("5050", "elena@correo.test");
            // Tapping the terms checkbox shows the terms text.
            Assert.Contains("Términos y condiciones de uso", Pantalla);
            Host.Tap("buttonRegistrar");
            Assert.Contains("Tu registro fue exitoso", Pantalla);
            Host.Tap("ACEPTAR");
            Assert.Equal("ActivityAutenticacion", Actividad);

            Host.TypeText("textCedulaAuth", "5050");
            Host.TypeText("textContraseñaAuth", "abcd");
            Host.Tap("buttonIngresarAuth");
            Assert.Contains("No tienes líneas asociadas", Pantalla);
        }

        [Fact]
        public void ElCorreoMaloYElDocumentoRegistradoSeRechazan()
        {
            // The e-mail error is reported first even though document 1010 is taken. Once the
            // e-mail is fixed, the duplicate document is refused.
            Llenar("1010", "elena@correo");
            Host.Tap("buttonRegistrar");
            Assert.Contains("El correo ingresado no es válido.", Pantalla);
            Host.Tap("ACEPTAR");

            Host.TypeText("textRegistroEmail", "elena@correo.test");
            Host.Tap("buttonRegistrar");
            Assert.Contains("El documento ingresado ya está registrado.", Pantalla);
            // The existing user's record keeps its name, so the refused registration wrote nothing
            // over it.
            Assert.Equal("Ana", Backend.Program.Estado.Usuario("1010")["nombre"].ToString());
        }
    }
}
