/*
 * Feeds TipoDocumentoEntity records into an Android spinner, labelling each row with its
 * Descripcion in grey extra-light text. Count, GetView and GetDropDownView are the calls the
 * spinner makes. The two view methods each create a new TextView per call and choose both the text
 * size and the left padding from the screen density. The collapsed view and the open rows use
 * different left insets in each density bucket. GetItemAtPosition gives the typed record for a
 * position, while GetItem returns null.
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
   public class SpinnerTipoDocumentoAdapter : BaseAdapter, ISpinnerAdapter
   {
       private readonly Context _context;
       private readonly IList<View> _views = new List<View>();
       private readonly List<TipoDocumentoEntity> _collectionViewModel;
       int layoutResourceId;
       AssetManager assets;

       /// <summary>
       /// Taken from CustomTypeFace at construction time and reused for every row this adapter
       /// builds.
       /// </summary>
       Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;

       /// <summary>
       /// Keeps the caller's list itself rather than a copy. Unlike the store adapter, this one
       /// takes no padding argument, because the insets are fixed per density.
       /// </summary>
       public SpinnerTipoDocumentoAdapter(Context context, int textViewResourceId, List<TipoDocumentoEntity> data) :
           base()
       {
           _context = context;
           _collectionViewModel = data;
           layoutResourceId = textViewResourceId;

           assets = context.Assets;
       }
       /// <summary>
       /// ElementAt on the list uses its indexer, so an out-of-range position throws and a null
       /// list throws too.
       /// </summary>
       public TipoDocumentoEntity GetItemAtPosition(int position)
       {
           return _collectionViewModel.ElementAt(position);
       }
    
       /// <summary>
       /// Returns 0 for a null list, which lets the spinner be attached before data is supplied.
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
       /// The id is just the position, so it says nothing about which document type sits in that
       /// row.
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
         /// Each density bucket sets a matching size and left inset: density ≤1 gives 20 dip and 10
         /// px, density up to 1.5 gives 18 dip and 18 px, and higher gives 16 dip and 25 px. For
         /// example, density 3.0 gives 16 dip and 25 px.
         /// </summary>
         public override View GetDropDownView(int position, View convertView, ViewGroup parent)
         {
            TextView v = new TextView(_context);
            v.SetTextColor(Color.Rgb(102, 102, 102));
            v.SetText(_collectionViewModel[position].Descripcion, TextView.BufferType.Normal);
            v.SetTypeface(fontExtraLight, fontExtraLight.Style);
            if (DeviceInformation.Density(_context) <= 1)
            {
                v.SetTextSize(ComplexUnitType.Dip, 20);
                v.SetPadding(10, 1, 25, 1);
            }
            else if (DeviceInformation.Density(_context) > 1 && DeviceInformation.Density(_context) <= 1.5)
            {
                v.SetTextSize(ComplexUnitType.Dip, 18);
                v.SetPadding(18, 1, 25, 1);
            }
            else
            {
                v.SetTextSize(ComplexUnitType.Dip, 16);
                v.SetPadding(25, 1, 25, 1);
            }

                return v;
         }

         /// <summary>
         /// Uses the same size buckets as the drop-down rows but different left insets: 15 px for
         /// density up to 1.5 and 30 px above it. For example, density 1.5 gives 18 dip with 15 px.
         /// </summary>
         private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
         {
            TextView v = new TextView(_context);
            v.SetTextColor(Color.Rgb(102, 102, 102));
            v.SetText(_collectionViewModel[position].Descripcion, TextView.BufferType.Normal);
            v.SetTypeface(fontExtraLight, fontExtraLight.Style);
            if (DeviceInformation.Density(_context) <= 1)
            {
                v.SetTextSize(ComplexUnitType.Dip, 20);
                v.SetPadding(15, 1, 25, 1);
            }
            else if (DeviceInformation.Density(_context) > 1 && DeviceInformation.Density(_context) <= 1.5)
            {
                v.SetTextSize(ComplexUnitType.Dip, 18);
                v.SetPadding(15, 1, 25, 1);
            }
            else
            {
                v.SetTextSize(ComplexUnitType.Dip, 16);
                v.SetPadding(30, 1, 25, 1);
            }

                return v;
         }
       /// <summary>
       /// Disposes and forgets every view in _views, so a second call finds an empty list and does
       /// nothing.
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
        /// The tracked views are released before the base adapter is disposed, on both the explicit
        /// and finalizer paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ClearViews();

            base.Dispose(disposing);
        }

       /// <summary>
       /// A Java.Lang.Object subclass, so it can be stored where Android expects a Java object,
       /// such as a view tag.
       /// </summary>
       public class DrawerItemHolder : Java.Lang.Object
       {
           public TextView ItemName { get; set; }
       }
   }
}
