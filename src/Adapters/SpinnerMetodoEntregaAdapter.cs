/*
 * Supplies spinner views for a list of MetodoEntregaEntity, each showing its MetodoEntrega text
 * centered in gray extra-light type. GetCustomView gives the closed spinner a bare TextView with
 * 15 px left padding. Each dropdown row wraps a TextView with 10 px left padding inside a centered
 * LinearLayout. Both pick text size from the screen density on every call and build new views
 * without reusing convertView. GetItem yields null, so entities are read through
 * GetItemAtPosition.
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
    public class SpinnerMetodoEntregaAdapter : BaseAdapter, ISpinnerAdapter
    {
        private readonly Context _context;
        private readonly List<MetodoEntregaEntity> _collectionViewModel;
        private int layoutResourceId;
        private AssetManager assets;
        readonly IList<View> _views = new List<View>();
        /// <summary>
        /// Typeface taken from CustomTypeFace when the adapter is created and used by both view
        /// builders.
        /// </summary>
        Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;
        public SpinnerMetodoEntregaAdapter(Context context, int textViewResourceId, List<MetodoEntregaEntity> data)
        {
            this._context = context;
            this._collectionViewModel = data;
            this.layoutResourceId = textViewResourceId;
            this.assets = context.Assets;
        }
        #region Methods

        public MetodoEntregaEntity GetItemAtPosition(int position)
        {
            // ElementAt throws ArgumentOutOfRangeException for a position outside 0 to Count - 1.
            return _collectionViewModel.ElementAt(position);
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
            // Every position returns null, so a spinner's selected item object is null as well.
            return null;
        }

        public override long GetItemId(int position)
        {
            // The id is the row position, not a value from the entity.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The closed spinner uses GetCustomView, which returns the TextView without a wrapping
            // layout.
            View view = GetCustomView(position, convertView, parent, false);
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            
            // The wrapping layout centers the row's text both ways inside the dropdown.
            LinearLayout layout = new LinearLayout(_context);
            layout.SetGravity(GravityFlags.Center);
            layout.SetHorizontalGravity(GravityFlags.CenterHorizontal);
            layout.SetVerticalGravity(GravityFlags.CenterVertical);
            
            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].MetodoEntrega, TextView.BufferType.Normal);
            tv.SetPadding(10, 1, 25, 1);
            tv.SetTypeface(fontExtraLight, fontExtraLight.Style);
            tv.Gravity = GravityFlags.Center;
            // Density up to 1.0 gives 20 sp, above 1.0 up to 1.5 gives 18 sp, and higher densities
            // give 16 sp, so a 3.0 screen shows 16 sp text.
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
            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].MetodoEntrega, TextView.BufferType.Normal);
            // The closed view starts 15 px from the left, 5 px more than the dropdown rows, with
            // 25 px on the right in both.
            tv.SetPadding(15, 1, 25, 1);
            tv.SetTypeface(fontExtraLight, fontExtraLight.Style);
            tv.Gravity = GravityFlags.Center;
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

            return tv;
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
