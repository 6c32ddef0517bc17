/*
 * Drives the social sign-in buttons through the device host. A new network account must confirm a
 * line with an SMS code before it is linked, while a device that is already linked signs in
 * without SMS. CodigoEnviado captures codes from the backend console. PedirCodigo chains the taps
 * up to code entry and leaves ActivitySMSAuth open for the test to type a code. Results are
 * checked against the device links stored in the backend list tokensDispositivo.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Android.App;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>The social buttons of the login screen with the SMS confirmation of ActivitySMSAuth.</summary>
    public class RedesSocialesTests : AppFixture
    {
        /// <summary>Runs the action and returns the SMS code the backend "sent" meanwhile (written to its console).</summary>
        private static string CodigoEnviado(Action accion)
        {
            // Console.SetOut is process-wide, so the previous writer is restored in finally even
            // if the action throws.
            TextWriter consola = Console.Out;
            StringWriter salida = new StringWriter();
            Console.SetOut(salida);
            try
            {
                accion();
            }
            finally
            {
                Console.SetOut(consola);
            }
            return Regex.Match(salida.ToString(), @"código de verificación es (\d+)").Groups[1].Value;
        }

        /// <summary>Signs in with the network (Facebook by default) as a new account and asks the SMS code for the line; returns the code the backend "sent".</summary>
        private static string PedirCodigo(string linea, string red = "Facebook")
        {
            Host.Tap("btnIngresarIntro");
            Host.Tap("btnSocial" + red);
            // Signing in as ana on the network gives an unlinked account, which is routed to
            // ActivitySMSAuth.
            Host.SignIn("ana");
            Assert.Equal("ActivitySMSAuth", Actividad);
            Host.TypeText("textSMSAuthLinea", linea);
            string codigo = CodigoEnviado(() => Host.Tap("buttonSMSAuthEnviar"));
            // Dismisses the dialog shown after the code is sent.
            Host.Tap("ACEPTAR");
            return codigo;
        }

        [Fact]
        public void ElCodigoCorrectoEnlazaElDispositivoEIngresa()
        {
            Host.TypeText("textSMSAuthCodigo", PedirCodigo("3001000001"));
            Host.Tap("buttonSMSAuthVerificar");
            Assert.Equal("ActivityMiPrepago", Actividad);
            JsonObject enlace = Assert.Single(Backend.Program.Estado.Lista("tokensDispositivo").OfType<JsonObject>());
            Assert.Equal("Facebook", enlace["redSocial"].ToString());
            Assert.Equal("1010", enlace["cedula"].ToString());
        }

        [Fact]
        public void ElDispositivoEnlazadoIngresaSinSMS()
        {
            // Seeds a Twitter link for this device id to user 3030 before the button is tapped.
            Backend.Program.Estado.Lista("tokensDispositivo").Add(new JsonObject { ["deviceId"] = "000000000000000", ["redSocial"] = "Twitter", ["cedula"] = "3030" });
            Host.Tap("btnIngresarIntro");
            Host.Tap("btnSocialTwitter");
            Assert.Equal("ActivityMiCuenta2", Actividad);
            // 3030 lands on the line chooser with escojer_linea set to 1, and no outside sign-in
            // page was opened.
            Assert.Equal("1", Host.Top.Intent.GetStringExtra("escojer_linea"));
            Assert.Empty(Host.OpenedOutside);
        }

        [Fact]
        public void ElCodigoErradoMuestraSuMensajeYNoEnlaza()
        {
            string codigo = PedirCodigo("3001000001");
            // Uses whichever of the two codes differs from the sent one, so the typed code is
            // always wrong.
            Host.TypeText("textSMSAuthCodigo", codigo == "100000" ? "100001" : "100000");
            Host.Tap("buttonSMSAuthVerificar");
            Assert.Contains("El código ingresado es incorrecto.", Pantalla);
            Assert.Equal("ActivitySMSAuth", Actividad);
            Assert.Empty(Backend.Program.Estado.Lista("tokensDispositivo"));
        }

        [Fact]
        public void ElBotonGoogleIniciaSesionEnSuPaginaConfirmaLaLineaYLuegoIngresaDirecto()
        {
            Host.TypeText("textSMSAuthCodigo", PedirCodigo("3001000001", "Google"));
            Host.Tap("buttonSMSAuthVerificar");
            Assert.Equal("ActivityMiPrepago", Actividad);
            Assert.Equal("Google", Assert.Single(Backend.Program.Estado.Lista("tokensDispositivo").OfType<JsonObject>())["redSocial"].ToString());

            // After a cold restart, the Google link stored above lets the button sign in directly.
            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
            Host.Tap("btnIngresarIntro");
            Host.Tap("btnSocialGoogle");
            Assert.Equal("ActivityMiPrepago", Actividad);
        }

        [Fact]
        public void GoogleConElCorreoDeUnClienteConfirmaLaLineaEIngresa()
        {
            Host.Tap("btnIngresarIntro");
            // Connects the shared Google API client inside Host.Run, then signs in with a
            // customer's e-mail. That leads to line confirmation instead of ActivitySMSAuth.
            Host.Run(() => PrivoTec.ConstantsConfiguration.ConstantsConfigurationList.mGoogleApiClient.Connect());
            Host.SignIn("ana@correo.test");
            Assert.Equal("ActivityConfirmUserSocial1", Actividad);
            Host.TypeText("textSocial1Linea", "3001000001");
            string codigo = CodigoEnviado(() => Host.Tap("buttonSocial1Continuar"));
            Assert.Equal("ActivityConfirmUserSocial2", Actividad);
            // The confirmation screen shows the line with the +57 prefix.
            Assert.Contains("+57 3001000001", Pantalla);

            Host.TypeText("textSocial2Celular", codigo);
            Host.Tap("buttonSocial2Continuar");
            Host.Tap("CONTINUAR");
            Assert.Equal("ActivityMiPrepago", Actividad);
        }
    }
}
