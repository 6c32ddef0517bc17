/*
 * Calls MensajesController directly against the backend for stored messages and push hub
 * registration. Messages saved with Id -1 take the next free id, and unread counts are kept per
 * line. Hub registration needs a logged-in user and keeps only that user's lines as tags.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    public class MensajesControllerTests : BackendFixture
    {
        [Fact]
        public void MensajeConIdMenosUnoTomaElSiguienteYCuentaSinLeerPorLinea()
        {
            MensajesController.Instance.saveMensaje(null, new MensajeEntity { Id = -1, Linea = "3001000001", ShortMessage = "a" });
            MensajesController.Instance.saveMensaje(null, new MensajeEntity { Id = -1, Linea = "3001000001", ShortMessage = "b", Read = true });
            MensajesController.Instance.saveMensaje(null, new MensajeEntity { Id = -1, Linea = "3001000001", ShortMessage = "c" });

            Assert.Equal(3, MensajesController.Instance.getLastIdMensaje());
            // Message "b" is read, which leaves 2 unread; the dashed form of the number counts the
            // same as the plain one.
            Assert.Equal(2, MensajesController.Instance.getNoMensajesSinLeer("300-100-0001"));
            Assert.Equal(0, MensajesController.Instance.getNoMensajesSinLeer("3002000002"));
        }

        [Fact]
        public async Task ElHubRegistraSoloLasLineasDelUsuario()
        {
            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "1010", Password = "1234" });
            string registro = await MensajesController.Instance.getRegistrationIdFromHub("gcm-1");

            RegisterDeviceHubEntity hub = await MensajesController.Instance.registerDeviceInHubNotification(registro, "gcm-1", new List<string> { "3001000001", "3002000002" });

            Assert.Equal("gcm-1", hub.Handle);
            // 3002000002 belongs to another user, so it is dropped from the tags.
            Assert.Equal(new[] { "3001000001" }, hub.Tags);
        }
    }
}
