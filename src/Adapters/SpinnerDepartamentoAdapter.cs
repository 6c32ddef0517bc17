/*
 * Supplies spinner views for a list of DepartamentoEntity, each showing its Departamento text in
 * gray extra-light type. The closed view comes from GetCustomView and the dropdown rows from
 * GetDropDownView. Both build a new TextView per call, differ only in left padding, and share the
 * same density rule for text size. When the adapter is created with enabled false, every row it
 * makes is disabled and not clickable. GetItem yields null, so entities are read through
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
    public class SpinnerDepartamentoAdapter : BaseAdapter, ISpinnerAdapter
    {
        private readonly Context _context;
        private readonly List<DepartamentoEntity> _collectionViewModel;
        private int layoutResourceId;
        private AssetManager assets;
        readonly IList<View> _views = new List<View>();
        Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;
        /// <summary>
        /// Left padding in pixels for dropdown rows; the closed view adds 5, so a value of 20 gives
        /// 20 px there and 25 px on the closed spinner.
        /// </summary>
        private int _paddingLeft;
        /// <summary>
        /// Only false has an effect; true leaves each TextView at its default enabled state.
        /// </summary>
        private Boolean _enabled;
        public SpinnerDepartamentoAdapter(Context context, int textViewResourceId, List<DepartamentoEntity> data, int paddingLeft, Boolean enabled)
        {
            this._context = context;
            this._collectionViewModel = data;
            this.layoutResourceId = textViewResourceId;
            this.assets = context.Assets;
            this._paddingLeft = paddingLeft;
            this._enabled = enabled;
        }
        #region Methods

        public DepartamentoEntity GetItemAtPosition(int position)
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
            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].Departamento, TextView.BufferType.Normal);
            tv.SetPadding(_paddingLeft, 1, 25, 1);
            tv.SetTypeface(fontExtraLight,fontExtraLight.Style);
            if (!_enabled)
            {
                tv.Enabled = _enabled;
                tv.Clickable = _enabled;
            }
            // Density buckets: up to 1.0 gives 20 sp, above 1.0 up to 1.5 gives 18 sp, and
            // anything higher gives 16 sp, so exactly 1.5 lands on 18 and 2.0 on 16.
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

        private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
        {
            // Builds a new TextView on every call without reusing convertView; the dropdown
            // argument does not change the result.
            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].Departamento, TextView.BufferType.Normal);
            tv.SetPadding(_paddingLeft + 5, 1, 25, 1);
            tv.SetTypeface(fontExtraLight, fontExtraLight.Style);
            if (!_enabled)
            {
                tv.Enabled = _enabled;
                tv.Clickable = _enabled;
            }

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
