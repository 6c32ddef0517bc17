using System.Text.Json.Nodes;
using Android.App;
using Android.Widget;
using PrivoTec.ConstantsConfiguration;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Arma tu plan driven as the device drives it: the total, the purchase, the short balance.</summary>
    public class ArmaTuPlanTests : AppFixture
    {
        private static string Total
        {
            // Reads the total from the current screen's view each time, so it always reflects the
            // latest tap.
            get { return ((TextView)Host.FindView("textSumValor")).Text; }
        }

        private static JsonNode Saldo
        {
            get { return Backend.Program.Estado.Linea("3001000001")["saldo"]; }
        }

        /// <summary>
        /// Logs in, goes to the home screen and opens the menu entry, failing at once if another
        /// activity comes up.
        /// </summary>
        private void AbrirArmaTuPlan(string cedula)
        {
            Ingresar(cedula);
            Host.Home();
            Host.Tap("Arma tu Plan");
            Assert.Equal("ActivityArmaTuPlanLego1", Actividad);
        }

        [Fact]
        public void ElTotalLlevaUnRecursoPorTipoDeTrafico()
        {
            AbrirArmaTuPlan("1010");
            // One resource is chosen per traffic type: 1 GB (5.000) plus 100 min (4.000) gives
            // 9.000. Tapping 3 GB swaps out 1 GB for 16.000. Tapping it again clears data, leaving
            // 4.000.
            Host.Tap("1 GB");
            Host.Tap("100 min");
            Assert.Equal("$9.000", Total);
            Host.Tap("3 GB");
            Assert.Equal("$16.000", Total);
            Host.Tap("3 GB");
            Assert.Equal("$4.000", Total);
        }

        [Fact]
        public void UnaOfertaVaciaEnLaListaNoImpideEscoger()
        {
            // A null offer is added to the first traffic of plan "2". The screen must skip it
            // without logging anything to Host.Errors.
            Backend.Program.Estado.Datos["armaTuPlan"]["2"]["traficos"][0]["recursos"].AsArray().Add(null);
            AbrirArmaTuPlan("1010");
            Host.Tap("1 GB");
            Assert.Equal("$5.000", Total);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void LaCompraDescuentaElSaldoYVuelveConElNuevo()
        {
            AbrirArmaTuPlan("1010");
            Host.Tap("1 GB");
            Host.Tap("100 min");
            Host.Tap("btnComprarArmaTuPlan");
            Host.Tap("ACEPTAR");
            Assert.Contains(ConstantsConfigurationList.CompraExitosaLego32, Pantalla);
            // The balance starts at 15000, so the 9.000 purchase leaves 6000 in the backend. The
            // screen then shows that balance and a cleared total.
            Assert.Equal("6000", Saldo.ToJsonString());

            Host.Tap("ACEPTAR");
            Assert.Equal("$6.000", ((TextView)Host.FindView("txtSaldoLego")).Text);
            Assert.Equal("$0", Total);
        }

        [Fact]
        public void SinSaldoOfreceRecargarSinLlamarAlServicio()
        {
            AbrirArmaTuPlan("1010");
            // 3 GB plus 300 min costs more than the 15000 balance, so the app refuses before any
            // purchase and the balance stays unchanged.
            Host.Tap("3 GB");
            Host.Tap("300 min");
            Host.Tap("btnComprarArmaTuPlan");
            Host.Tap("ACEPTAR");
            Assert.Contains("No tienes saldo suficiente", Pantalla);
            Assert.Equal("15000", Saldo.ToJsonString());

            Host.Tap("RECARGAR");
            Assert.Equal("ActivityRecarga", Actividad);
        }

        [Fact]
        public void ElServicioRevisaElSaldoYElTotalContraLasOfertas()
        {
            AbrirArmaTuPlan("1010");
            Host.Tap("1 GB");
            // The balance is lowered after the screen has loaded, so only the service's own check
            // can catch the shortfall.
            Backend.Program.Estado.Linea("3001000001")["saldo"] = 1000;
            Host.Tap("btnComprarArmaTuPlan");
            Host.Tap("ACEPTAR");
            Assert.Contains("No tienes saldo suficiente", Pantalla);
            Host.Tap("CANCELAR");

            Backend.Program.Estado.Linea("3001000001")["saldo"] = 15000;
            // The offer's price now differs from the 5.000 the app shows, so the service rejects
            // the total and charges nothing.
            Backend.Program.Estado.Datos["armaTuPlan"]["2"]["traficos"][0]["recursos"][0]["valor"] = "7000";
            Host.Tap("btnComprarArmaTuPlan");
            Host.Tap("ACEPTAR");
            Assert.Contains(ConstantsConfigurationList.CompraFallida, Pantalla);
            Assert.Equal("15000", Saldo.ToJsonString());
            Host.Tap("ACEPTAR");
            Assert.Equal("ActivityMiPrepago", Actividad);
        }

        [Fact]
        public void SinOfertasParaLaLineaLlevaALaPaginaWeb()
        {
            Ingresar("2020");
            Host.Tap("ACEPTAR");
            Host.Home();
            Host.Tap("Arma tu Plan");
            Assert.Contains("DialogCompraLego3", Pantalla);
            Host.Tap("btnComprarLego");
            Assert.Contains(Host.OpenedOutside, o => o.EndsWith(ConstantsConfigurationList.UrlSelnoria));
        }
    }
}
