using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Android.App;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>Saving and changing favourite numbers and buying their bundle, as the device drives it.</summary>
    public class InseparablesTests : AppFixture
    {
        /// <summary>
        /// Live backend node for this line's favourites; writing to it changes what the app will
        /// read.
        /// </summary>
        private static JsonObject Datos
        {
            get { return Backend.Program.Estado.Datos["inseparables"]["3001000001"].AsObject(); }
        }

        private static JsonObject Linea
        {
            get { return Backend.Program.Estado.Linea("3001000001"); }
        }

        private static string[] Numeros
        {
            // Favourite numbers as strings, in stored order.
            get { return Datos["numeros"].AsArray().Select(n => n.ToString()).ToArray(); }
        }

        private void Abrir()
        {
            Ingresar("1010");
            Host.Home();
            Host.Tap("Inseparables");
            Assert.Equal("ActivityInseparables", Actividad);
        }

        [Fact]
        public void GuardaUnNumeroNuevo()
        {
            Abrir();
            // Row 2 is empty at the start, so saving it adds a second number rather than replacing
            // one.
            Host.TypeText("txtInseparable2", "3102222222");
            Host.Tap("btnGuardarInseparable2");
            Host.Tap("ACEPTAR");

            Assert.Contains("han sido inscritos correctamente", Pantalla);
            Assert.Equal(new[] { "3101111111", "3102222222" }, Numeros);
            Host.Tap("ACEPTAR");
            // A saved row is shown disabled until its edit button is tapped.
            Assert.Contains("txtInseparable2 EditText \"3102222222\" (disabled)", Pantalla);
        }

        [Fact]
        public void CambiaUnNumeroYCobraElCambio()
        {
            Abrir();
            Host.Tap("btnEditarInseparable1");
            Host.TypeText("txtInseparable1", "3103333333");
            Host.Tap("btnGuardarInseparable1");
            Host.Tap("ACEPTAR");

            Assert.Contains("Tu inseparable ha sido cambiado con éxito", Pantalla);
            Assert.Equal(new[] { "3103333333" }, Numeros);
            // A change costs 500: 15000 - 500 = 14500.
            Assert.Equal(14500, (int)Linea["saldo"]);
        }

        [Fact]
        public void UnCambioRechazadoDejaLaFilaEditable()
        {
            Abrir();
            Host.Tap("btnEditarInseparable1");
            // The line's own number is refused, so neither the favourite nor the balance changes.
            Host.TypeText("txtInseparable1", "3001000001");
            Host.Tap("btnGuardarInseparable1");
            Host.Tap("ACEPTAR");

            Assert.Contains("no se pudo realizar el cambio de tu inseparable", Pantalla);
            Assert.Equal(new[] { "3101111111" }, Numeros);
            Assert.Equal(15000, (int)Linea["saldo"]);
            Host.Tap("ACEPTAR");
            // After the refusal the row still shows GUARDAR, so a corrected number can be saved
            // without tapping edit again.
            Assert.Contains("btnGuardarInseparable1 Button \"GUARDAR\"\n", Pantalla.Replace("\r", ""));
            Host.TypeText("txtInseparable1", "3103333333");
            Host.Tap("btnGuardarInseparable1");
            Host.Tap("ACEPTAR");
            Assert.Equal(new[] { "3103333333" }, Numeros);
        }

        [Fact]
        public void SinSaldoParaElCambioOfreceRecargar()
        {
            // 100 is below the 500 a change costs, so the app offers a top-up instead and leaves
            // the favourite as it was.
            Linea["saldo"] = 100;
            Abrir();
            Host.Tap("btnEditarInseparable1");
            Host.TypeText("txtInseparable1", "3103333333");
            Host.Tap("btnGuardarInseparable1");
            Host.Tap("ACEPTAR");
            Host.Tap("RECARGAR");

            Assert.Equal("ActivityRecarga", Actividad);
            Assert.Equal(new[] { "3101111111" }, Numeros);
        }

        [Fact]
        public void PrepagoCompraLaBolsaDeInseparables()
        {
            // The bundle starts disabled so there is something to activate; afterwards it is
            // enabled and 2000 has been charged, taking 15000 to 13000.
            Datos["habilitado"] = false;
            Abrir();
            Host.Tap("btnBolsaInseparables");
            Host.Tap("ACEPTAR");

            Assert.Contains("Tu activación ha sido exitosa", Pantalla);
            Assert.True((bool)Datos["habilitado"]);
            Assert.Equal(13000, (int)Linea["saldo"]);
        }

        [Fact]
        public void SinSaldoParaLaBolsaOfreceRecargar()
        {
            Linea["saldo"] = 1000;
            Abrir();
            Host.Tap("btnBolsaInseparables");
            Host.Tap("ACEPTAR");
            // The refusal text must appear exactly once, so the message is not stacked in two
            // dialogs.
            Assert.Single(Regex.Matches(Pantalla, "no tienes saldo para realizar esta transacción"));
            Host.Tap("RECARGAR");

            Assert.Equal("ActivityRecarga", Actividad);
            Assert.Equal(1000, (int)Linea["saldo"]);
            // Following RECARGAR from that dialog must not raise errors in the host.
            Assert.Empty(Host.Errors);
        }
    }
}
