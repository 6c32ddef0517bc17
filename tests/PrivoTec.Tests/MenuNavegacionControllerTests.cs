/*
 * Calls MenuNavegacionController directly to download, store and read the drawer menu for each
 * line type. cargarMenuPrincipal needs a logged-in user and fills the local store that
 * ValidarItemsMenuLocalDB checks and getLocalMenuNavigation reads. A selected entry stays marked
 * in the store until LimpiarOpcionSeleccionada clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoTec.Entity;
using PrivoTec.Manager;
using Xunit;

namespace PrivoTec.Tests
{
    public class MenuNavegacionControllerTests : BackendFixture
    {
        [Theory]
        [InlineData(Enumeradores.TiposLinea.Postpago, typeof(Enumeradores.OpcionesMenuPostpago))]
        [InlineData(Enumeradores.TiposLinea.Prepago, typeof(Enumeradores.OpcionesMenuPrepago))]
        [InlineData(Enumeradores.TiposLinea.CuentaControl, typeof(Enumeradores.OpcionesMenuCuentaControl))]
        public async Task MenuDelTipoDeLineaSeDescargaGuardaYLeeEnOrden(Enumeradores.TiposLinea tipo, Type opciones)
        {
            // User 3030 has lines of all three types, so each case can fetch its menu.
            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "3030", Password = "1234" });
            Assert.False(MenuNavegacionController.Instance.ValidarItemsMenuLocalDB());

            List<MenuNavegacionEntity> menu = await MenuNavegacionController.Instance.cargarMenuPrincipal(null, (int)tipo);

            Assert.NotEmpty(menu);
            Assert.All(menu, m => Assert.True(Enum.IsDefined(opciones, m.Id)));
            // Orden holds consecutive positions as strings, from "1" up to the menu's length, in
            // list order.
            Assert.Equal(Enumerable.Range(1, menu.Count).Select(i => i.ToString()), menu.Select(m => m.Orden));
            Assert.True(MenuNavegacionController.Instance.ValidarItemsMenuLocalDB());
            // The stored menu reads back with the same ids in the same order.
            Assert.Equal(menu.Select(m => m.Id), MenuNavegacionController.Instance.getLocalMenuNavigation((int)tipo).Select(m => m.Id));
        }

        [Fact]
        public async Task SinSesionNoSeDescargaElMenu()
        {
            // Without a login the download returns null and nothing is stored.
            Assert.Null(await MenuNavegacionController.Instance.getAllItemsMenuInBackgroundAndSave());
            Assert.False(MenuNavegacionController.Instance.ValidarItemsMenuLocalDB());
        }

        [Fact]
        public async Task LaOpcionSeleccionadaSeGuardaHastaLimpiarla()
        {
            await LoginController.Instance.validarUsuarioyPasswordToken(new LoginEntityLocalDB { Usuario = "1010", Password = "1234" });
            int prepago = (int)Enumeradores.TiposLinea.Prepago;
            List<MenuNavegacionEntity> menu = await MenuNavegacionController.Instance.cargarMenuPrincipal(null, prepago);

            // Selecting Recargas marks exactly one stored entry, the one with the RECARGAS id.
            MenuNavegacionController.Instance.SeleccionarOpcion(prepago, (int)MenuNavegacionController.ItemsMenuList.Recargas, menu);
            List<MenuNavegacionEntity> leido = MenuNavegacionController.Instance.getLocalMenuNavigation(prepago);
            Assert.Equal((int)Enumeradores.OpcionesMenuPrepago.RECARGAS, Assert.Single(leido, m => m.OpcionSeleccionada).Id);

            MenuNavegacionController.Instance.LimpiarOpcionSeleccionada(leido);
            // Clearing writes through to the store, so a fresh read has no selected entry.
            Assert.DoesNotContain(MenuNavegacionController.Instance.getLocalMenuNavigation(prepago), m => m.OpcionSeleccionada);
        }
    }
}
