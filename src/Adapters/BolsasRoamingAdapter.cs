/*
 * Fills a list view with one row per roaming bundle from the list given to the constructor. Each
 * row shows the name, the capacity passed through a string resource, and the price formatted as
 * money. Its button hands that row's bundle to the caller's callback. Count is zero when the list
 * is null, so a null list gives an empty view.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Utils;

namespace PrivoTec.Adapters
{
    /// <summary>
    /// Bolsas roaming de la línea: nombre, capacidad, precio y el botón "ver más" de cada una.
    /// </summary>
    public class BolsasRoamingAdapter : BaseAdapter
    {
        private readonly Context _context;
        private readonly List<MiBolsaRoamingEntity> _bolsas;
        /// <summary>
        /// Run with the row's own bundle when that row's "see more" button is pressed.
        /// </summary>
        private readonly Action<MiBolsaRoamingEntity> _verMas;

        public BolsasRoamingAdapter(Context context, List<MiBolsaRoamingEntity> bolsas, Action<MiBolsaRoamingEntity> verMas)
        {
            this._context = context;
            this._bolsas = bolsas;
            this._verMas = verMas;
        }

        public override int Count
        {
            get { return _bolsas == null ? 0 : _bolsas.Count; }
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
            MiBolsaRoamingEntity bolsa = _bolsas[position];
            // A new row is inflated on every call rather than reusing convertView. Each row
            // therefore gets one handler, and that handler is bound to the bundle captured at this
            // position.
            View view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_bolsa_roaming, parent, false);
            view.FindViewById<TextView>(Resource.Id.textNombreBolsaRoaming).Text = bolsa.Nombre;
            view.FindViewById<TextView>(Resource.Id.textCapacidadBolsaRoaming).Text = string.Format(_context.GetString(Resource.String.text_roaming_capacidad), bolsa.CapacidadMB);
            view.FindViewById<TextView>(Resource.Id.textPrecioBolsaRoaming).Text = GeneralsFunctions.convertToMoney(bolsa.Precio.ToString());
            view.FindViewById<Button>(Resource.Id.btnVerMasRoaming).Click += (sender, e) => _verMas(bolsa);
            return view;
        }
    }
}
