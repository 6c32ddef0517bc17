using Android.App;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Recharge by card and PSE, and the bill, driven as the device drives them.</summary>
    public class RecargaTests : AppFixture
    {
        private static long Saldo(string linea)
        {
            return (long)Backend.Program.Estado.Linea(linea)["saldo"];
        }

        private void AbrirRecargas()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Recargas");
            Host.Pick("spinnerMontoRecarga", 1);
        }

        [Fact]
        public void LaTarjetaAprobadaSubeElSaldoYMuestraElExito()
        {
            AbrirRecargas();
            Host.Tap("btnPagoTarjeta");
            Assert.Equal("ActivityCredito", Actividad);

            // The page stand-in declines; only this call of the test approves.
            Host.Js("CSharp", "finishOperationCredit", "APPROVED");
            Assert.Equal(20000, Saldo("3001000001"));
            Assert.Contains("Tu recarga ha sido exitosa.", Pantalla);
            Assert.Equal(1, MensajesController.Instance.getNoMensajesSinLeer("3001000001"));
        }

        [Fact]
        public void LaPaginaDePagoRechazaConLoSentimosYElSaldoNoCambia()
        {
            AbrirRecargas();
            Host.Tap("btnPagoPse");
            Assert.Contains("Lo sentimos.", Pantalla);
            Host.Tap("VOLVER");
            Host.Tap("btnPagoTarjeta");
            Assert.Contains("Lo sentimos.", Pantalla);
            Assert.Equal(15000, Saldo("3001000001"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void LaFacturaMuestraLaDelServicio()
        {
            Ingresar("2020");
            Host.Tap("ACEPTAR");
            Host.Home();
            Host.Tap("Mi Factura");
            Assert.Equal("ActivityMiFactura", Actividad);
            Assert.Contains("\"F-2020-01\"", Pantalla);
            Assert.Contains("\"65000\"", Pantalla);
        }
    }
}
