using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Webkit;
using PrivoTec.ConstantsConfiguration;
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
            // Index 1 of the amount spinner is 5000, as the rise from 15000 to 20000 in the
            // approved test shows.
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
            // An approved recharge leaves exactly one unread message for the line. It also writes
            // both the WebView URL and the value before PostRecharging to the app's log file in
            // MyDocuments.
            Assert.Equal(1, MensajesController.Instance.getNoMensajesSinLeer("3001000001"));
            string log = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ConstantsConfigurationList.txtLogName));
            Assert.Contains("ActivityCredito url_al_WebView=", log);
            Assert.Contains("CreditoInterface valor antes PostRecharging=", log);
        }

        [Fact]
        public void ElCreditoSinCuentaAbreLaPaginaConElCorreoPorDefecto()
        {
            Ingresar("1010");
            // Opens the credit page without going through Recargas, passing only valor, linea and
            // volver. The page URL must then carry the default e-mail.
            Intent credito = new Intent(Host.Top, typeof(ActivityCredito));
            credito.PutExtra("valor", "10000");
            credito.PutExtra("linea", "3001000001");
            credito.PutExtra("volver", "view_recarga");
            // StartActivity runs inside Host.Run, and WaitIdle lets the activity finish starting
            // before the checks.
            Host.Run(() => Host.Top.StartActivity(credito));
            Host.WaitIdle();

            Assert.Equal("ActivityCredito", Actividad);
            Assert.Empty(Host.Errors);
            Assert.Contains("emailAddress=test@mail.example", ((WebView)Host.FindView("wv_credito")).Url);
        }

        [Fact]
        public void LaPaginaDePagoRechazaConLoSentimosYElSaldoNoCambia()
        {
            AbrirRecargas();
            Host.Tap("btnPagoPse");
            Assert.Contains("Lo sentimos.", Pantalla);
            // VOLVER returns to the recharge screen so the card page can be tried as well. Neither
            // decline moves the 15000 balance.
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
            // User 2020 gets a dialog after login that must be dismissed before going Home.
            Host.Tap("ACEPTAR");
            Host.Home();
            Host.Tap("Mi Factura");
            Assert.Equal("ActivityMiFactura", Actividad);
            Assert.Contains("\"F-2020-01\"", Pantalla);
            Assert.Contains("\"65000\"", Pantalla);
        }
    }
}
