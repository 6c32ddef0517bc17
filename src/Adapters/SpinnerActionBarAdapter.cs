/*
 * Builds spinner views for a list of MisLineasEntity, showing each entry's Numero in the semi-bold
 * font. The closed spinner gets white centered text on a transparent background, and each dropdown
 * row gets gray text inside a white LinearLayout. Text size and padding are chosen from the screen
 * density bucket captured once in the constructor, with separate tables for the two kinds of view.
 * Every call builds new views and ignores convertView. GetItem yields null, so callers read
 * entities through GetItemAtPosition.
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
using Android.Util;

namespace PrivoTec.Adapters
{
    public class SpinnerActionBarAdapter : BaseAdapter, ISpinnerAdapter
    {
        private readonly Context _context;
        private readonly List<MisLineasEntity> _collectionViewModel;
        private int layoutResourceId;
        private AssetManager assets;
        readonly IList<View> _views = new List<View>();
        /// <summary>
        /// Typeface read from CustomTypeFace when the adapter is created and shared by both view
        /// methods.
        /// </summary>
        Typeface fontSemiBold = CustomTypeFace.SourceSansProSemiBold;
        DisplayMetrics dm;
        /// <summary>
        /// Density bucket read at construction; both view methods compare it against six named
        /// buckets, and any other value, such as a 420 dpi screen, falls to their final else
        /// branch.
        /// </summary>
        DisplayMetricsDensity dmd;
        public SpinnerActionBarAdapter(Context context, int textViewResourceId, List<MisLineasEntity> data)
        {
            this._context = context;
            this._collectionViewModel = data;
            this.layoutResourceId = textViewResourceId;
            this.assets = context.Assets;
            this.dm = context.Resources.DisplayMetrics;
            this.dmd = dm.DensityDpi;
        }
        #region Methods

        /// <summary>
        /// ElementAt throws ArgumentOutOfRangeException for a position outside 0 to Count - 1.
        /// </summary>
        public MisLineasEntity GetItemAtPosition(int position)
        {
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
            // Every position returns null, so a spinner's selected item object is null; the entity
            // has to come from GetItemAtPosition.
            return null;
        }

        public override long GetItemId(int position)
        {
            // The id is the position itself, so it identifies a row only while the list stays
            // unchanged.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new TextView is made for every call; convertView is not reused.
            TextView tv = new TextView(_context);
            tv.SetText(_collectionViewModel[position].Numero, TextView.BufferType.Normal);
            tv.SetTextColor(Color.Rgb(255, 255, 255));
            tv.Gravity = GravityFlags.Center;
            tv.TextAlignment = Android.Views.TextAlignment.Center;
            tv.SetTypeface(fontSemiBold, fontSemiBold.Style);
            // Size and padding by density bucket: for example Medium gives 22 sp with 10 px left
            // padding, and High gives 20 sp with 1 px on all sides.
            if (dmd == DisplayMetricsDensity.Low)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                tv.SetPadding(10, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.Medium)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 22);
                tv.SetPadding(10, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.High)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 20);
                tv.SetPadding(1, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.Xhigh)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 21);
                tv.SetPadding(1, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.Xxhigh)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                tv.SetPadding(1, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.Xxxhigh)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
                tv.SetPadding(1, 1, 1, 1);
            }
            else
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                tv.SetPadding(1, 1, 1, 1);
            }
            // The transparent background lets whatever sits behind the spinner show through.
            tv.SetBackgroundResource(Android.Resource.Color.Transparent);
            return tv;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // Dropdown rows wrap the text in a white, centered LinearLayout and use their own size
            // table, which differs from GetView at most densities; for instance Medium is 23 sp
            // here against 22 sp there.
            LinearLayout linLayout = new LinearLayout(_context);
            linLayout.SetGravity(GravityFlags.Center);
            linLayout.SetHorizontalGravity(GravityFlags.CenterHorizontal);
            linLayout.SetVerticalGravity(GravityFlags.CenterVertical);
            linLayout.SetBackgroundColor(Color.White);
            TextView tv = new TextView(_context);
            tv.SetTextColor(Color.Rgb(102, 102, 102));
            tv.SetText(_collectionViewModel[position].Numero, TextView.BufferType.Normal);
            tv.SetTypeface(fontSemiBold, fontSemiBold.Style);
            
            if (dmd == DisplayMetricsDensity.Low)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                tv.SetPadding(10, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.Medium)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 23);
                tv.SetPadding(5, 1, 5, 1);
            }
            else if (dmd == DisplayMetricsDensity.High)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 21);
                tv.SetPadding(1, 1, 1, 1);
            }
            else if (dmd == DisplayMetricsDensity.Xhigh)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 22);
                tv.SetPadding(10, 1, 10, 1);
            }
            else if (dmd == DisplayMetricsDensity.Xxhigh)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
                tv.SetPadding(15, 1, 15, 1);
            }
            else if (dmd == DisplayMetricsDensity.Xxxhigh)
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
                tv.SetPadding(15, 1, 15, 1);
            }
            else
            {
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
                tv.SetPadding(15, 1, 15, 1);
            }
            linLayout.AddView(tv);
            return linLayout;
        }


        /// <summary>
        /// Clears the views and dispose them.
        /// </summary>
        private void ClearViews()
        {
            foreach (var view in this._views)
            {
                // Each tracked view is disposed before the list is emptied, so a later call finds
                // nothing left to dispose twice.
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
            // Tracked views are released before the base adapter is disposed.
            this.ClearViews();
            base.Dispose(disposing);
        }

        #endregion
    }
}
