/*
 * Supplies TipoFacturaEntity records to an Android spinner, labelling each row with its
 * TipoFactura value in centred grey extra-light text. When the spinner is opened, GetDropDownView
 * wraps each row's TextView in a new LinearLayout that centres it both ways. When the spinner is
 * closed, GetView returns a bare centred TextView with a fixed 15 px left inset. In both cases the
 * text size comes from the same three density buckets, and every call builds new views.
 * GetItemAtPosition is the typed accessor, and GetItem returns null.
 */
using PrivoTec.Entity;
using PrivoTec.Utils;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Content.Res;

namespace PrivoTec.Adapters
{
   public class SpinnerTipoFacturaAdapter : BaseAdapter, ISpinnerAdapter
   {
       private readonly Context _context;
       private readonly IList<View> _views = new List<View>();
       private readonly List<TipoFacturaEntity> _collectionViewModel;
       int layoutResourceId;
       AssetManager assets;

       /// <summary>
       /// Fetched from CustomTypeFace once per adapter; the face's own Style is passed back to
       /// SetTypeface on each row.
       /// </summary>
       Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;

       /// <summary>
       /// The list is held by reference, so rows reflect its current contents each time the spinner
       /// asks for them.
       /// </summary>
       public SpinnerTipoFacturaAdapter(Context context, int textViewResourceId, List<TipoFacturaEntity> data) :
           base()
       {
           _context = context;
           _collectionViewModel = data;
           layoutResourceId = textViewResourceId;

           assets = context.Assets;
       }
       /// <summary>
       /// Delegates to the list's indexer, so the position must lie in 0..Count-1 or an exception
       /// is thrown.
       /// </summary>
       public TipoFacturaEntity GetItemAtPosition(int position)
       {
           return _collectionViewModel.ElementAt(position);
       }
    
       /// <summary>
       /// A null list counts as empty, so the spinner shows no rows instead of throwing.
       /// </summary>
       public override int Count
       {
           get
           {
               if (_collectionViewModel != null)
                   return _collectionViewModel.Count();
               else
                   return 0;
           }
       }
       public override Java.Lang.Object GetItem(int position)
       {
           return null;
       }
       /// <summary>
       /// The id is the row position, so the same invoice type gets a different id if the list
       /// order changes.
       /// </summary>
       public override long GetItemId(int position)
       {
           return position;
       }

         public override View GetView(int position, View convertView, ViewGroup parent)
         {
             return this.GetCustomView(position, convertView, parent, false);
         }

         /// <summary>
         /// Builds a new LinearLayout per row; the three gravity calls centre its child
         /// horizontally and vertically inside it.
         /// </summary>
         public override View GetDropDownView(int position, View convertView, ViewGroup parent)
         {
             LinearLayout layout = new LinearLayout(_context);
             layout.SetGravity(GravityFlags.Center);
             layout.SetHorizontalGravity(GravityFlags.CenterHorizontal);
             layout.SetVerticalGravity(GravityFlags.CenterVertical);
             TextView v = new TextView(_context);
                v.SetTextColor(Color.Rgb(102, 102, 102));
                // The text goes in with a 10 px left inset, and the TextView also centres its own
                // text.
                v.SetText(_collectionViewModel[position].TipoFactura, TextView.BufferType.Normal);
                v.SetPadding(10,1,25,1);
                v.SetTypeface(fontExtraLight, fontExtraLight.Style);
                v.Gravity = GravityFlags.Center;
                // Density at or below 1 gives 20 dip, above 1 up to 1.5 gives 18 dip, and higher
                // gives 16 dip. For example, density 2.0 gives 16 dip.
                if (DeviceInformation.Density(_context) <= 1)
                {
                    v.SetTextSize(ComplexUnitType.Dip, 20);
                }
                else if (DeviceInformation.Density(_context) > 1 && DeviceInformation.Density(_context) <= 1.5)
                {
                    v.SetTextSize(ComplexUnitType.Dip, 18);
                }
                else
                {
                    v.SetTextSize(ComplexUnitType.Dip, 16);
                }

                // The centred TextView is the layout's only child, and the spinner receives the
                // layout rather than the TextView.
                layout.AddView(v);
                return layout;
         }

         /// <summary>
         /// Builds the collapsed view with no wrapping layout. The text is centred within the
         /// TextView itself, using a fixed 15 px left inset in every density bucket.
         /// </summary>
         private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
         {
            TextView v = new TextView(_context);
            v.SetTextColor(Color.Rgb(102, 102, 102));
            v.SetText(_collectionViewModel[position].TipoFactura, TextView.BufferType.Normal);
            v.SetPadding(15, 1, 25, 1);
            v.SetTypeface(fontExtraLight, fontExtraLight.Style);


            v.Gravity = GravityFlags.Center;

            if (DeviceInformation.Density(_context) <= 1)
            {
                v.SetTextSize(ComplexUnitType.Dip, 20);
            }
            else if (DeviceInformation.Density(_context) > 1 && DeviceInformation.Density(_context) <= 1.5)
            {
                v.SetTextSize(ComplexUnitType.Dip, 18);
            }
            else
            {
                v.SetTextSize(ComplexUnitType.Dip, 16);
            }


                return v;
         }
       /// <summary>
       /// Disposes each tracked view and clears the list so none is disposed twice by a repeated
       /// call.
       /// </summary>
       private void ClearViews()
        {
            foreach (var item in _views)
            {
                item.Dispose();
            }
            _views.Clear();
        }
        /// <summary>
        /// Tracked views are disposed before BaseAdapter.Dispose runs, whatever the value of
        /// disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ClearViews();

            base.Dispose(disposing);
        }
   }
}
