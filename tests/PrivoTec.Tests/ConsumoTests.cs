/*
 * Checks the consumption screens for a prepaid line and for a cuenta control line by reading the
 * rendered screen dump after logging in and picking the second drawer entry. Multi-line
 * expectations are compared only after carriage returns are removed from the dump. The last test
 * calls MiConsumoController directly to show that lines outside the logged-in user's set return
 * null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    /// <summary>The consumption screens of a prepaid and of a cuenta control line.</summary>
    public class ConsumoTests : AppFixture
    {
        [Fact]
        public void ElConsumoPrepagoMuestraSaldosPromocionalesYDetallePorTipo()
        {
            Ingresar("1010");
            Host.Home();
            Host.Pick("drawerPane", 1);
            Assert.Equal("ActivityMiPrepagoMiConsumo", Actividad);
            // Stripping "\r" lets the "\n"-joined expectations below match the nested layout dump.
            string pantalla = Pantalla.Replace("\r", "");
            Assert.Contains("txtSaldoLlamadas TextView \"45 min\"", pantalla);
            Assert.Contains("txtSaldoDatos TextView \"1.5 GB\"", pantalla);
            Assert.Contains("\"DATOS: 500 MB\"", pantalla);
            Assert.Contains("layDetalleDatos LinearLayout\n          - TextView \"2026-12-10 10:00 Internet 120 MB\"", pantalla);
        }

        [Fact]
        public void ElConsumoDeCuentaControlYElDeOtraLineaMuestranSusCifras()
        {
            // Storing 3003000003 as the favourite line makes user 3030 land on that cuenta control
            // line after login.
            MisLineasController.Instance.saveMisLineas("3030", new List<MisLineasEntity> { new MisLineasEntity { Numero = "3003000003", IdTipoLinea = "3", Favorita = true } });
            Ingresar("3030");
            Host.Home();
            Host.Pick("drawerPane", 1);
            Assert.Equal("ActivityCuentaControlMiConsumo", Actividad);
            string pantalla = Pantalla.Replace("\r", "");
            Assert.Contains("txtSaldoRecarga TextView \"$8000\"", pantalla);
            Assert.Contains("\"Minutos: 180 min disponibles vence 2026-12-15\"", pantalla);
            Assert.Contains("layDetalleSms LinearLayout\n          - TextView \"2026-12-12 20:10 3153330002 1\"\n          - TextView \"2026-12-13 09:00 3153330003 1\"", pantalla);

            // After switching to the line at index 1 and reopening the consumption screen, it must
            // show that line's figures and not the previous one's.
            Host.Pick("spinnerActionBar", 1);
            Host.Home();
            Host.Pick("drawerPane", 1);
            Assert.Equal("ActivityCuentaControlMiConsumo", Actividad);
            Assert.Contains("\"Datos: 6.8 GB disponibles vence 2026-12-15\"", Pantalla);
        }

        [Fact]
        public async Task LaLineaDeOtroUsuarioNoSeConsulta()
        {
            Ingresar("1010");
            Assert.NotNull(await MiConsumoController.Instance.getMiConsumo("3001000001"));
            // 3003000003 is one of user 3030's lines, so both queries return null while user 1010
            // is logged in.
            Assert.Null(await MiConsumoController.Instance.getMiConsumo("3003000003"));
            Assert.Null(await MiConsumoController.Instance.getMiPlan("3003000003"));
        }
    }
}
