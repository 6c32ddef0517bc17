/*
 * Supplies spinner views for a list of RechargeAmountsEntity, each showing its monto text in gray
 * extra-light type inside a LinearLayout aligned left and centered vertically. The closed view
 * from GetCustomView and the dropdown rows differ only in left padding, and both take text size
 * from the screen density. Views are built anew on every call. GetItem wraps the row's id and
 * monto in a new RechargeAmountsJavaObject, while GetItemAtPosition returns only the monto string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android.Content.Res;
using PrivoTec.Entity;
using PrivoTec.Utils;

namespace PrivoTec.Adapters
{
    public class SpinnerMontoRecargaAdapter : BaseAdapter, ISpinnerAdapter
    {
        private readonly Context _context;
        private readonly List<RechargeAmountsEntity> _collectionViewModel;
        private int layoutResourceId;
        private AssetManager assets;
        readonly IList<View> _views = new List<View>();
        Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;
        public SpinnerMontoRecargaAdapter(Context context, int textViewResourceId, List<RechargeAmountsEntity> data)
        {
            this._context = context;
            this._collectionViewModel = data;
            this.layoutResourceId = textViewResourceId;
            this.assets = context.Assets;
        }
        #region Methods

        public string GetItemAtPosition(int position)
        {
            // Returns the amount text, not the entity; ElementAt throws
            // ArgumentOutOfRangeException outside 0 to Count - 1.
            return _collectionViewModel.ElementAt(position).monto;
        }

        #endregion

        #region BaseAdapter overrides

        public override int Count
        {
            get
            {
                // A null list reports zero items instead of throwing.
                if (_collectionViewModel != null)
                {
                    return _collectionViewModel.Count();
                }

                return 0;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // A new Java object is built on each call from the entity's id and monto, so the
            // spinner's selected item carries both values; two calls for the same position return
            // distinct objects.
            return new RechargeAmountsJavaObject() { id = this._collectionViewModel[position].id, 
                                                     monto = this._collectionViewModel[position].monto               
            };
        }

        public override long GetItemId(int position)
        {
            // The id is the row position, not the entity's id field.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The closed spinner uses GetCustomView with dropdown set to false.
            View view = GetCustomView(position, convertView, parent, false);
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            
            LinearLayout layout = new LinearLayout(_context);
            // Text sits at the left edge, centered vertically.
            layout.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
            
            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].monto, TextView.BufferType.Normal);
            // Dropdown rows start 10 px from the left, 5 px less than the closed view.
            tv.SetPadding(10, 1, 25, 1);
            tv.SetTypeface(fontExtraLight, fontExtraLight.Style);
            // Density up to 1.0 gives 20 sp, above 1.0 up to 1.5 gives 18 sp, and higher gives 16
            // sp, so a 1.0 screen gets 20 sp.
            if (DeviceInformation.Density(_context) <= 1.0f)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 20);
            }
            else if (DeviceInformation.Density(_context) > 1.0f && DeviceInformation.Density(_context) <= 1.5f)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
            }
            else
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            }
            layout.AddView(tv);
            return layout;
        }

        private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
        {
            // Wraps the TextView in the same left-aligned layout as the dropdown, so both views
            // share placement.
            LinearLayout layout = new LinearLayout(_context);
            layout.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);

            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].monto, TextView.BufferType.Normal);
            tv.SetPadding(15, 1, 25, 1);
            tv.SetTypeface(fontExtraLight, fontExtraLight.Style);
            if (DeviceInformation.Density(_context) <= 1.0f)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 20);
            }
            else if (DeviceInformation.Density(_context) > 1.0f && DeviceInformation.Density(_context) <= 1.5f)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
            }
            else
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            }
            layout.AddView(tv);

            return layout;
        }

        public class DrawerItemHolder : Java.Lang.Object
        {
            public TextView ItemName { get; set; }
        }

        /// <summary>
        /// Clears the views and dispose them.
        /// </summary>
        private void ClearViews()
        {
            foreach (var view in this._views)
            {
                // Each tracked view is disposed, then the list is emptied so a repeat call does
                // nothing.
                view.Dispose();
            }

            this._views.Clear();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:Android.Widget.BaseAdapter" />
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Tracked views are released before the base adapter's own disposal.
            this.ClearViews();
            base.Dispose(disposing);
        }

        #endregion
    }
}
