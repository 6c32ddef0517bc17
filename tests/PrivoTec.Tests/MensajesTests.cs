/*
 * Sends simulated push messages and checks what the app does with them: stores the message against
 * its line, posts a notification, updates the badge and the drawer's unread count, and opens the
 * inbox. Enviar builds the push payload from a subject, a line number and a body. The last test
 * restarts the app without a session to show that a notification then leads to the introduction
 * screen instead of the message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using PrivoTec.Manager;
using PrivoTec.RESTSecurity;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Push messages and the inbox, driven as the device drives them.</summary>
    public class MensajesTests : AppFixture
    {
        private static void Enviar(string asunto, string linea, string mensaje)
        {
            Host.Push(new Dictionary<string, string> { { "asunto", asunto }, { "linea", linea }, { "message", mensaje } });
        }

        [Fact]
        public void UnPushSeGuardaAvisaPoneElIconoYSubeElContador()
        {
            Ingresar("1010");
            // Login registers the device with the hub once, tagged with the user's only line.
            JsonObject registro = Backend.Program.Estado.Lista("registrosHub").OfType<JsonObject>().Single();
            Assert.Equal("[\"3001000001\"]", registro["Tags"].ToJsonString());

            // The line arrives with dashes yet is counted under the plain number.
            Enviar("Promo", "300-100-0001", "Recarga y recibe el doble");

            Assert.Equal(1, MensajesController.Instance.getNoMensajesSinLeer("3001000001"));
            Assert.Contains("#1 Promo: Recarga y recibe el doble -> ActivityMensajes", Host.Notifications);
            Assert.Contains(Host.Broadcasts, b => b.Contains("BADGE_COUNT_UPDATE") && b.Contains("badge_count=1"));
            Host.Home();
            Assert.Contains("\"Mensajes (1)\"", Pantalla);
        }

        [Fact]
        public void LeerUnMensajeLoMuestraYBajaElContador()
        {
            Ingresar("1010");
            Enviar("Promo", "3001000001", "Primero");
            Enviar("Saldo", "3001000001", "Segundo");
            Host.Home();
            Host.Tap("Mensajes (2)");
            Assert.Equal("ActivityMensajes", Actividad);

            // Opening the message whose body is "Primero" marks it read, so the unread count drops
            // from 2 to 1.
            Host.Pick("listMensajes", 1);

            Assert.Contains("txtCuerpoDetalle TextView \"Primero\"", Pantalla);
            Assert.Equal(1, MensajesController.Instance.getNoMensajesSinLeer("3001000001"));
            Host.Home();
            Assert.Contains("\"Mensajes (1)\"", Pantalla);
        }

        [Fact]
        public void LaNotificacionAbreElMensajeConSesionYTrasReiniciarSinSesionLaBienvenida()
        {
            Ingresar("1010");
            Enviar("Bono", "3001000001", "Tienes un bono");
            Host.Tap("notification 1");
            Assert.Equal("ActivityMensajes", Actividad);
            Assert.Contains("txtCuerpoDetalle TextView \"Tienes un bono\"", Pantalla);
            // Opening a message from its notification also marks it read.
            Assert.Equal(0, MensajesController.Instance.getNoMensajesSinLeer("3001000001"));

            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
            // The restarted app has no session token, so the notification cannot open the message.
            TransportSecurityManager.Instance.tokenAuth = string.Empty;
            Enviar("Otra", "3001000001", "Hola");
            Host.Tap("notification 1");
            Assert.Equal("ActivityIntroduccion", Actividad);
        }
    }
}
