/*
 * Fills the balance, plan and usage screens by adding one TextView per line to LinearLayouts found
 * by id in the activity's content view. MostrarSaldo sets the three balance fields and then
 * appends the 1x4, cross and 1x6 sections to laySecciones, in that order. MostrarDetalle passes
 * the same usage rows three times, and each pass keeps only one type for its voice, data or SMS
 * container. Every line is built by Unir. Containers are never cleared, so calling these twice on
 * one screen shows every line twice.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;

namespace PrivoTec.Utils
{
    /// <summary>
    /// Muestra en las pantallas de saldo, plan y consumo lo que devuelve el servicio: una línea de
    /// texto por item de sección o por registro de consumo.
    /// </summary>
    public static class VistasConsumo
    {
        /// <summary>
        /// Saldo de recarga, promocional, vigencia y las secciones 1x4, cruz y 1x6 (vistas txtSaldoRecarga,
        /// txtSaldoPromocional, txtVigencia y laySecciones)
        /// </summary>
        public static void MostrarSaldo(Activity actividad, MiConsumoSectionsEntity saldo)
        {
            // A null SaldoRecarga shows just "$", because concatenating null adds nothing.
            actividad.FindViewById<TextView>(Resource.Id.txtSaldoRecarga).Text = "$" + saldo.SaldoRecarga;
            actividad.FindViewById<TextView>(Resource.Id.txtSaldoPromocional).Text = saldo.SaldoPromocional;
            TextView vigencia = actividad.FindViewById<TextView>(Resource.Id.txtVigencia);
            vigencia.Text = actividad.GetString(Resource.String.label_vigencia) + " " + saldo.fechaVencimiento;
            // The expiry text is always written; this flag only decides whether it shows.
            vigencia.Visibility = saldo.MostrarVigencia ? ViewStates.Visible : ViewStates.Gone;
            LinearLayout secciones = actividad.FindViewById<LinearLayout>(Resource.Id.laySecciones);
            MostrarSecciones(secciones, saldo.ListDsg1x4, Enumeradores.EnumLayoutDesign.A1_3);
            MostrarSecciones(secciones, saldo.ListDsgCruz1x4, Enumeradores.EnumLayoutDesign.CRUZ);
            MostrarSecciones(secciones, saldo.ListDsg1x6, Enumeradores.EnumLayoutDesign.A1_6);
        }

        /// <summary>
        /// Un texto por item, con los campos del diseño de su sección
        /// </summary>
        public static void MostrarSecciones(LinearLayout contenedor, List<GeneralItemSectionDesingEntity> items, Enumeradores.EnumLayoutDesign diseno)
        {
            // A null list adds nothing, and so does an empty one.
            if (items == null)
                return;
            // The label is read once per section and placed before each non-empty expiry date.
            string vence = contenedor.Context.GetString(Resource.String.label_vence) + " ";
            foreach (GeneralItemSectionDesingEntity item in items)
            {
                // 1x6 items have a single title. Any design other than A1_6 or CRUZ uses the 1x4
                // fields. The colon is appended even to a null title, so its part is never empty:
                // Title null with Val "2GB" gives ": 2GB". An empty expiry date becomes null and
                // is dropped by Unir.
                if (diseno == Enumeradores.EnumLayoutDesign.A1_6)
                    AgregarTexto(contenedor, Unir(item.Dsg1x6Title + ":", item.Dsg1x6Val, string.IsNullOrEmpty(item.Dsg1x6ExpireDate) ? null : vence + item.Dsg1x6ExpireDate));
                else if (diseno == Enumeradores.EnumLayoutDesign.CRUZ)
                    AgregarTexto(contenedor, Unir(item.DsgCruz1x4Title1 + ":", item.DsgCruz1x4Val, item.DsgCruz1x4Title2, string.IsNullOrEmpty(item.DsgCruz1x4ExpireDate) ? null : vence + item.DsgCruz1x4ExpireDate));
                else
                    AgregarTexto(contenedor, Unir(item.Dsg1x4Title1 + ":", item.Dsg1x4Val, item.Dsg1x4Title2, string.IsNullOrEmpty(item.Dsg1x4ExpireDate) ? null : vence + item.Dsg1x4ExpireDate));
            }
        }

        /// <summary>
        /// Registros de consumo repartidos por tipo en layDetalleVoz, layDetalleDatos y layDetalleSms
        /// </summary>
        public static void MostrarDetalle(Activity actividad, List<TablasMiPrepagoMiConsumoEntity> filas)
        {
            // One row list feeds all three containers; a row whose Tipo matches no type shows
            // nowhere.
            MostrarDetalle(actividad.FindViewById<LinearLayout>(Resource.Id.layDetalleVoz), filas, Enumeradores.TipoDetalleConsumo.VOZ);
            MostrarDetalle(actividad.FindViewById<LinearLayout>(Resource.Id.layDetalleDatos), filas, Enumeradores.TipoDetalleConsumo.DATOS);
            MostrarDetalle(actividad.FindViewById<LinearLayout>(Resource.Id.layDetalleSms), filas, Enumeradores.TipoDetalleConsumo.SMS);
        }

        private static void MostrarDetalle(LinearLayout contenedor, List<TablasMiPrepagoMiConsumoEntity> filas, Enumeradores.TipoDetalleConsumo tipo)
        {
            // Tipo must equal the enum member's name exactly and with the same case, for example
            // "VOZ". A null filas makes Where throw ArgumentNullException.
            foreach (TablasMiPrepagoMiConsumoEntity fila in filas.Where(f => f.Tipo == tipo.ToString()))
                AgregarTexto(contenedor, Unir(fila.Fecha, fila.Hora, fila.Destino, fila.DuracionMegasUsadas));
        }

        public static void AgregarTexto(LinearLayout contenedor, string texto)
        {
            // The TextView gets default styling and layout parameters from the container's
            // context.
            TextView vista = new TextView(contenedor.Context);
            vista.Text = texto;
            contenedor.AddView(vista);
        }

        private static string Unir(params string[] partes)
        {
            // Null and empty parts are skipped, so there is never a double space: Unir("Minutos:",
            // "30", null, "") gives "Minutos: 30". If all parts are empty, the result is an empty
            // string.
            return string.Join(" ", partes.Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}
