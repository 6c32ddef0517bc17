/*
 * Calls the social-network and SMS controllers directly against the backend, without the device
 * host, and pins the codes they return. SocialNetwork08 is a network id already linked, 07 an
 * e-mail that alone matches a customer, and 04 no match. 06 is a wrong SMS code, 05 a right code
 * with another customer's e-mail, 00 a completed link, and 01 to 03 cover SMS resends.
 * CodigoEnviado captures the SMS code from the backend console so a test can enter the real one.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    public class RedesSocialesControllerTests : BackendFixture
    {
        [Fact]
        public async Task ValidacionSocialRespondeDesdeLosEnlacesGuardados()
        {
            // The e-mail does not match 3030, yet the stored link for fb-3030 signs that user in,
            // so the link is found by network id.
            LoginEntity enlazada = await RedesSocialesController.Instance.validTokenCorreoRedSocial(new DataRedSocialEntity { Id = "fb-3030", Email = "otro@correo.test", TipoRedSocial = 1 });
            Assert.Equal("SocialNetwork08", enlazada.mensaje);
            Assert.True(enlazada.login);
            Assert.Equal("3030", enlazada.Settings.Id);

            Assert.Equal("SocialNetwork07", (await RedesSocialesController.Instance.validTokenCorreoRedSocial(new DataRedSocialEntity { Id = "fb-1", Email = "ana@correo.test", TipoRedSocial = 1 })).mensaje);
            Assert.Equal("SocialNetwork04", (await RedesSocialesController.Instance.validTokenCorreoRedSocial(new DataRedSocialEntity { Id = "fb-2", Email = "nadie@correo.test", TipoRedSocial = 1 })).mensaje);
        }

        [Fact]
        public async Task ElCodigoSMSEnlazaLaCuentaDeLaLinea()
        {
            // The line is given with dashes, and the first SMS code is wrong.
            DataRedSocialEntity cuenta = new DataRedSocialEntity { Id = "tw-ana", Email = "ana@correo.test", TipoRedSocial = 2, Linea = "300-100-0001", CodigoSMS = "0" };
            string codigo = await CodigoEnviado("300-100-0001");

            Assert.Equal("SocialNetwork06", (await RedesSocialesController.Instance.validCodigoSMSyLinea(cuenta)).mensaje);
            cuenta.Email = "carla@correo.test";
            cuenta.CodigoSMS = codigo;
            // The right code with another customer's e-mail gives SocialNetwork05.
            Assert.Equal("SocialNetwork05", (await RedesSocialesController.Instance.validCodigoSMSyLinea(cuenta)).mensaje);
            cuenta.Email = "ana@correo.test";
            LoginEntity login = await RedesSocialesController.Instance.validCodigoSMSyLinea(cuenta);
            Assert.Equal("SocialNetwork00", login.mensaje);
            Assert.Equal("3001000001", Assert.Single(login.Lineas).Numero);

            // The completed link is stored, so the same account now validates with
            // SocialNetwork08.
            Assert.Equal("SocialNetwork08", (await RedesSocialesController.Instance.validTokenCorreoRedSocial(cuenta)).mensaje);
        }

        [Fact]
        public async Task ReenvioDeCodigoTieneLimiteYPideLineaExistente()
        {
            Assert.Equal("SocialNetwork03", (await RedesSocialesController.Instance.enviarCodigoPorSMSNuevamente("3999999999")).Codigo);
            // Three resends for an existing line succeed, and the fourth hits the limit with
            // SocialNetwork02.
            for (int i = 0; i < 3; i++)
                Assert.Equal("SocialNetwork01", (await RedesSocialesController.Instance.enviarCodigoPorSMSNuevamente("3002000002")).Codigo);
            Assert.Equal("SocialNetwork02", (await RedesSocialesController.Instance.enviarCodigoPorSMSNuevamente("3002000002")).Codigo);
        }

        [Fact]
        public async Task SinTokenDelDispositivoNoHayIngresoDirecto()
        {
            Assert.Null(await SMSAuthManager.Instance.IsAvailable(new AvailableTokenRequest { deviceId = "sin-token", redSocial = "Google" }));
        }

        /// <summary>The backend writes the "sent" SMS to its console; the test reads the code there.</summary>
        private static async Task<string> CodigoEnviado(string linea)
        {
            // Console.Out is process-wide. The original writer is restored in finally, so a failed
            // assertion does not leave output captured.
            TextWriter consola = Console.Out;
            StringWriter salida = new StringWriter();
            Console.SetOut(salida);
            try
            {
                Assert.Equal("SocialNetwork01", (await RedesSocialesController.Instance.enviarCodigoPorSMSNuevamente(linea)).Codigo);
            }
            finally
            {
                Console.SetOut(consola);
            }
            // Takes the digits that follow the phrase the backend writes with the code.
            return Regex.Match(salida.ToString(), @"código de verificación es (\d+)").Groups[1].Value;
        }
    }
}
