/*
 * Buys roaming bundles from the Roaming screen as user 1010, entering dates through the date
 * dialog. The tests check the confirmation, the balance and the purchases stored in the backend
 * state. Dia builds dates relative to today in the invariant culture, so expected values match the
 * backend's MM/dd/yyyy text whatever the machine's culture. One test switches the app to a
 * day-first culture and shows that purchases still store month-first dates. Another calls the
 * controller directly to show that the service rejects a start in the past.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Roaming bundles bought with their dates from the roaming screen.</summary>
    public class RoamingTests : AppFixture
    {
        private static string Dia(int dias, string formato)
        {
            return DateTime.Today.AddDays(dias).ToString(formato, CultureInfo.InvariantCulture);
        }

        private void AbrirRoaming()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Roaming");
        }

        [Fact]
        public void CompraUnaBolsaConFechasValidasYLaDescuentaDelSaldo()
        {
            AbrirRoaming();
            // Opens the bundle's details dialog and closes it before buying.
            Host.Tap("btnVerMasRoaming");
            Assert.Contains("100 MB al día en América y Europa.", Pantalla);
            Host.Tap("buttonCerrar");

            Host.Pick("listBolsasRoaming", 0);
            Host.Tap("imgCalendarioFechaFin");
            // The date dialog takes a yyyy-MM-dd value typed into its fecha field.
            Host.TypeText("fecha", Dia(6, "yyyy-MM-dd"));
            Host.Tap("OK");
            Host.Tap("ButtonActivar");

            Assert.Contains("Tu bolsa roaming ha sido comprada exitosamente", Pantalla);
            // 15000 minus the 12000 bundle price leaves 3000.
            Assert.Equal(3000m, (decimal)Backend.Program.Estado.Linea("3001000001")["saldo"]);
            // The stored end date is text in MM/dd/yyyy, whatever format was typed.
            Assert.Equal(Dia(6, "MM/dd/yyyy"), Backend.Estado.Texto(Backend.Program.Estado.Lista("comprasRoaming")[0]["FechaFin"]));
        }

        [Fact]
        public void ConFechasDiaPrimeroCompraLaBolsaYLaPromocional()
        {
            // The app's UI loop runs on its own thread, which takes the default culture.
            CultureInfo cultura = CultureInfo.DefaultThreadCurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("es-CO");
            try
            {
                // Raises the balance so that both purchases fit.
                Backend.Program.Estado.Linea("3001000001")["saldo"] = 50000m;
                AbrirRoaming();
                // Index 2 is the promotional bundle the test name refers to. VOLVER and
                // buttonCancelar return to the list for the next pick.
                foreach (int bolsa in new[] { 0, 2 })
                {
                    Host.Pick("listBolsasRoaming", bolsa);
                    Host.Tap("imgCalendarioFechaFin");
                    Host.TypeText("fecha", (DateTime.Today.Year + 1) + "-01-20");
                    Host.Tap("OK");
                    Host.Tap("ButtonActivar");
                    Assert.Contains("Tu bolsa roaming ha sido comprada exitosamente", Pantalla);
                    Host.Tap("VOLVER");
                    Host.Tap("buttonCancelar");
                }
                Assert.Equal(new[] { "01/20/" + (DateTime.Today.Year + 1), "01/20/" + (DateTime.Today.Year + 1) },
                    Backend.Program.Estado.Lista("comprasRoaming").Select(c => Backend.Estado.Texto(c["FechaFin"])));
            }
            finally
            {
                // Restoring the culture in finally keeps it from leaking into later tests.
                CultureInfo.DefaultThreadCurrentCulture = cultura;
            }
        }

        [Fact]
        public async Task ElInicioDespuesDelFinYElInicioPasadoSeRechazan()
        {
            AbrirRoaming();
            Host.Pick("listBolsasRoaming", 0);
            Host.Tap("imgCalendarioFechaInicio");
            Host.TypeText("fecha", Dia(5, "yyyy-MM-dd"));
            Host.Tap("OK");
            Host.Tap("ButtonActivar");
            // A start five days out, after the end date, is refused on screen.
            Assert.Contains("fecha de inicio superior a la fecha de finalización", Pantalla);

            // The controller is called directly with a start of yesterday. The service answers
            // Roaming1, leaves the 15000 balance and records no purchase.
            MiBolsaRoamingEntity bolsa = new MiBolsaRoamingEntity { ProductId = "R1", Precio = 12000, FechaInicio = Dia(-1, "MM/dd/yyyy"), FechaFin = Dia(3, "MM/dd/yyyy") };
            BolsaRoamingEntity respuesta = await BolsasRoamingController.Instance.comprarBolsaRoaming(bolsa, "3001000001", "1010");
            Assert.Equal("Roaming1", respuesta.ResultadoAccion);
            Assert.Equal(15000m, (decimal)Backend.Program.Estado.Linea("3001000001")["saldo"]);
            Assert.Empty(Backend.Program.Estado.Lista("comprasRoaming"));
        }
    }
}
