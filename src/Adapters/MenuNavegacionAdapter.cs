/*
 * Builds navigation drawer rows from a list of menu entries, inflating for each row the layout id
 * given to the constructor. The messages entry of the prepaid, postpaid and cuenta control menus
 * has the unread count appended to its text. Every other entry shows its text unchanged, and the
 * row's Selected state follows the entry's flag.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Utils;

namespace PrivoTec.Adapters
{
    /// <summary>
    /// Drawer adapter: one row per menu option with its text; the messages option shows the unread
    /// count and the selected option is highlighted.
    /// </summary>
    public class MenuNavegacionAdapter : BaseAdapter
    {
        private readonly Context _context;
        private int layoutResourceId;
        /// <summary>
        /// Public list behind the rows. Count reads it on each call and returns zero when it is
        /// null, so replacing it changes the rows on the next redraw.
        /// </summary>
        public List<MenuNavegacionEntity> drawerItemList;

        public MenuNavegacionAdapter(Context context, int layoutResourceId, List<MenuNavegacionEntity> listItems)
        {
            this._context = context;
            this.layoutResourceId = layoutResourceId;
            this.drawerItemList = listItems;
        }

        public override int Count
        {
            get { return drawerItemList != null ? drawerItemList.Count : 0; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MenuNavegacionEntity item = drawerItemList[position];
            // The layout passed in must contain txtItemMenu, since its TextView is used without a
            // null check.
            View view = LayoutInflater.From(_context).Inflate(layoutResourceId, parent, false);
            TextView txtItem = view.FindViewById<TextView>(Resource.Id.txtItemMenu);
            // Las opciones de mensajes muestran el numero de mensajes sin leer
            if (item.Id == (int)Enumeradores.OpcionesMenuPrepago.MENSAJES || item.Id == (int)Enumeradores.OpcionesMenuPostpago.MENSAJES
                || item.Id == (int)Enumeradores.OpcionesMenuCuentaControl.MENSAJES)
                txtItem.Text = item.Nitem + " " + GeneralsFunctions.numMensajeOpcionMenuMensajes();
            else
                txtItem.Text = item.Nitem;
            // Selected is set on each freshly inflated row, so the highlight always matches the
            // entry's OpcionSeleccionada at draw time.
            view.Selected = item.OpcionSeleccionada;
            return view;
        }
    }
}
