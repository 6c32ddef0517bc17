/*
 * Buys pre-plans from the Preplanes screen as user 1010. The tests check the confirmation, the
 * refreshed balance, and the recharge offer shown when the price exceeds the balance.
 */
using System.Threading.Tasks;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Pre-plans bought with the prepaid balance from the pre-plan screen.</summary>
    public class PrePlanesTests : AppFixture
    {
        private void AbrirPrePlanes()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Preplanes");
        }

        [Fact]
        public void CompraUnPreplanDescuentaElSaldoYReabreLaPantalla()
        {
            AbrirPrePlanes();
            Host.Pick("listPrePlanes", 0);
            Host.Tap("btnComprar");
            // Prices use a dot as the thousands separator. After confirming, 15.000 minus 5.000
            // shows as 10.000.
            Assert.Contains("Descontamos $5.000 de tu saldo.", Pantalla);

            Host.Tap("btnConfirmar");
            Assert.Equal("ActivityPrePlanes", Actividad);
            Assert.Contains("Tu saldo: $10.000", Pantalla);
        }

        [Fact]
        public async Task SobreElSaldoOfreceRecargarYElServicioLoRechaza()
        {
            AbrirPrePlanes();
            Host.Pick("listPrePlanes", 1);
            Host.Tap("btnComprar");
            Assert.Contains("No tienes saldo suficiente para esta compra", Pantalla);
            Host.Tap("RECARGA AHORA");
            Assert.Equal("ActivityRecarga", Actividad);

            // The controller is called directly with a Saldo of 99999 claimed by the client. The
            // service still refuses with BuyBagPrePlan01 and the backend balance stays 15000, so
            // it goes by the line's own balance.
            MensajesAppEntity respuesta = await PrePlanController.Instance.ComprarBolsaPrePlanes(new PrePlanCompraBolsaEntity { ProductId = "PP2", Valor = "20000", Linea = "3001000001", Saldo = "99999" });
            Assert.Equal("BuyBagPrePlan01", respuesta.Codigo);
            Assert.Equal(15000m, (decimal)Backend.Program.Estado.Linea("3001000001")["saldo"]);
        }
    }
}
