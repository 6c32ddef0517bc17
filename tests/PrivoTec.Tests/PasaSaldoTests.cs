using Android.App;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Passing balance to another line, driven as the device drives it.</summary>
    public class PasaSaldoTests : AppFixture
    {
        private static long Saldo(string linea)
        {
            return (long)Backend.Program.Estado.Linea(linea)["saldo"];
        }

        private void Pasar(string destino, string valor)
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Pasa Saldo");
            Host.TypeText("txtLineaDestino", destino);
            Host.TypeText("txtValorPasaSaldo", valor);
            Host.Tap("btnPasarSaldo");
        }

        [Fact]
        public void PasaSaldoMueveElValorEntreLasLineas()
        {
            Pasar("3003000001", "5000");
            Assert.Contains("Pasaste $5000 a la línea 3003000001", Pantalla);
            // The source drops from 15000 to 10000 after giving 5000, and the destination rises
            // from 4000 to 9000.
            Assert.Equal(10000, Saldo("3001000001"));
            Assert.Equal(9000, Saldo("3003000001"));
        }

        [Fact]
        public void UnValorMayorAlSaldoSeRechazaSinMoverSaldo()
        {
            Pasar("3003000001", "20000");
            Assert.Contains("No tienes saldo suficiente", Pantalla);
            Assert.Equal(15000, Saldo("3001000001"));
            Assert.Equal(4000, Saldo("3003000001"));
        }
    }
}
