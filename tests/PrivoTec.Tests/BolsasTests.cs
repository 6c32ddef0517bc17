using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Buying bundles from the bundles screen, as the device drives it.</summary>
    public class BolsasTests : AppFixture
    {
        /// <summary>
        /// Returns the backend's own JSON record for the line, so a test can also write to it to
        /// set up a balance before the app reads it.
        /// </summary>
        private static JsonObject Linea(string numero)
        {
            return Backend.Program.Estado.Linea(numero);
        }

        /// <summary>
        /// Id of the newest entry in a backend list, such as comprasBolsas after a purchase.
        /// </summary>
        private static string UltimaCompra(string area)
        {
            return Backend.Program.Estado.Lista(area).Last()["idBolsa"].ToString();
        }

        private void AbrirBolsas(string cedula)
        {
            Ingresar(cedula);
            // Only user 2020 gets a dialog after login, and it must be accepted before the drawer
            // can be used.
            if (cedula == "2020")
                Host.Tap("ACEPTAR");
            Host.Home();
            // The drawer entry is labelled "Comprar Bolsas" for user 1010 and "Bolsas" for the
            // others.
            Host.Tap(cedula == "1010" ? "Comprar Bolsas" : "Bolsas");
            Assert.Equal("ActivityMiPrepagoBolsas", Actividad);
        }

        [Fact]
        public void PrepagoCompraBolsaDeVozDescuentaElSaldoYGuardaElMensaje()
        {
            AbrirBolsas("1010");
            Host.Tap("tabVoz");
            Host.Tap("COMPRAR $3.000");
            Host.Tap("COMPRAR");

            // 15000 minus the 3000 bundle leaves 12000, and the purchase also stores one unread
            // message for the line.
            Assert.Contains("Descontamos $3.000 de tu saldo.", Pantalla);
            Assert.Equal(12000, (int)Linea("3001000001")["saldo"]);
            Assert.Equal(1, MensajesController.Instance.getNoMensajesSinLeer("3001000001"));
            Host.Tap("CERRAR");
            // The screen shown after closing carries tab_bolsa "2", matching the voice tab the
            // purchase came from.
            Assert.Equal("2", Host.Top.Intent.GetStringExtra("tab_bolsa"));
            Assert.Contains("Saldo disponible: $12.000", Pantalla);
        }

        [Fact]
        public void AgrandaTuComboSiCompraElComboYNoLaOriginal()
        {
            AbrirBolsas("1010");
            Host.Tap("tabDatos");
            Host.Tap("COMPRAR $4.000");
            Host.Tap("COMPRAR");
            // Accepting the upsell buys combo D-3 instead of the original: 15000 - 6000 = 9000.
            Host.Tap("SÍ, AGRANDAR");
            Assert.Equal("D-3", UltimaCompra("comprasBolsas"));
            Assert.Equal(9000, (int)Linea("3001000001")["saldo"]);

            Host.Tap("CERRAR");
            Host.Tap("COMPRAR $4.000");
            Host.Tap("COMPRAR");
            // Declining keeps the original D-1 at 4000: 9000 - 4000 = 5000.
            Host.Tap("NO, GRACIAS");
            Assert.Equal("D-1", UltimaCompra("comprasBolsas"));
            Assert.Equal(5000, (int)Linea("3001000001")["saldo"]);
        }

        [Fact]
        public void PospagoCargaLaBolsaALaLinea()
        {
            AbrirBolsas("2020");
            Host.Tap("tabVoz");
            Host.Tap("COMPRAR $20.000");
            Host.Tap("COMPRAR");

            // Postpaid purchases go on the bill rather than the balance: 65000 + 20000 = 85000,
            // and saldo stays 0.
            Assert.Contains("Has comprado con éxito tu Bolsa,", Pantalla);
            Assert.Equal(85000m, (decimal)Linea("3002000002")["factura"]["valor"]);
            Assert.Equal(0, (int)Linea("3002000002")["saldo"]);
        }

        [Fact]
        public void SinSaldoSuficienteNoCompra()
        {
            // 1000 is below the 5000 bundle, so the purchase must be refused with nothing charged
            // or recorded.
            Linea("3001000001")["saldo"] = 1000;
            AbrirBolsas("1010");
            // No tab is tapped, so this price is on the tab that opens by default.
            Host.Tap("COMPRAR $5.000");
            Host.Tap("COMPRAR");

            Assert.Contains("No tienes saldo suficiente para comprar esta bolsa.", Pantalla);
            Assert.Equal(1000, (int)Linea("3001000001")["saldo"]);
            Assert.Empty(Backend.Program.Estado.Lista("comprasBolsas"));
        }

        [Fact]
        public void LoQueIncluyeLaBolsa()
        {
            AbrirBolsas("1010");
            // Tapping a bundle's description opens a dialog listing what the bundle includes.
            Host.Tap("1 GB + 50 minutos");

            Assert.Contains("dialog DialogIncluyeBolsa", Pantalla);
            Assert.Contains("\"Minutos a todo operador\"", Pantalla);
            Assert.Contains("\"50 Minutos\"", Pantalla);
        }

        [Fact]
        public void NoSeCompraEnLaLineaDeOtroUsuario()
        {
            Ingresar("1010");
            // Calls the controller directly with a line that belongs to another user; it must
            // return code BuyBag04 and leave that line's 4000 untouched.
            MensajesAppEntity result = BolsasController.Instance.comprarBolsa(new ComprarBolsaEntity { Linea = "3003000001", IdBolsa = "V-100", ValorBolsa = "3000", IdTipoLinea = "2" }).Result;

            Assert.Equal("BuyBag04", result.Codigo);
            Assert.Equal(4000, (int)Linea("3003000001")["saldo"]);
        }
    }
}
