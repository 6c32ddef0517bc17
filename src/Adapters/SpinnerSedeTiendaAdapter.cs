/*
 * Binds a list of TiendaEntity records to an Android spinner, showing each record's NombreTienda
 * as grey (102,102,102) text in the SourceSansPro extra-light face. The spinner reads Count for
 * the number of rows, then calls GetView for the collapsed selection and GetDropDownView for each
 * open row. Both methods build a fresh TextView on every call and pick its text size from the
 * screen density. The collapsed view is indented five pixels more than the list rows. Callers read
 * a typed record through GetItemAtPosition, because GetItem returns null.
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
   public class SpinnerSedeTiendaAdapter : BaseAdapter, ISpinnerAdapter
   {
       private readonly Context _context;
       private readonly IList<View> _views = new List<View>();
       private readonly List<TiendaEntity> _collectionViewModel;
       int layoutResourceId;
       AssetManager assets;
       int _paddingLeft;
       /// <summary>
       /// Read from CustomTypeFace when the adapter is created; passing the face's own Style to
       /// SetTypeface keeps its weight and slant.
       /// </summary>
       Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;

       /// <summary>
       /// Stores the caller's list by reference, so later edits to it show on the next Count or
       /// view call. paddingLeft is a pixel value used as the left inset of every row.
       /// </summary>
       public SpinnerSedeTiendaAdapter(Context context, int textViewResourceId, List<TiendaEntity> data, int paddingLeft) :
           base()
       {
           _context = context;
           _collectionViewModel = data;
           layoutResourceId = textViewResourceId;

           assets = context.Assets;
           _paddingLeft = paddingLeft;
       }
       /// <summary>
       /// Indexes the backing list directly, so a position outside 0..Count-1 throws instead of
       /// returning null.
       /// </summary>
       public TiendaEntity GetItemAtPosition(int position)
       {
           return _collectionViewModel.ElementAt(position);
       }
    
       /// <summary>
       /// A null list reports zero rows, so the spinner draws nothing instead of failing.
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
       /// The row position doubles as the id, so ids follow list order and change if the list is
       /// reordered.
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
         /// Text size follows density buckets: at or below 1 it is 20 dip, above 1 up to 1.5 it is
         /// 18 dip, and above that it is 16 dip. For example, a density of 2.0 gives 16 dip.
         /// </summary>
         public override View GetDropDownView(int position, View convertView, ViewGroup parent)
         {
             TextView v = new TextView(_context);
                v.SetTextColor(Color.Rgb(102, 102, 102));
                v.SetText(_collectionViewModel[position].NombreTienda, TextView.BufferType.Normal);
                v.SetPadding(_paddingLeft,1,25,1);
                v.SetTypeface(fontExtraLight, fontExtraLight.Style);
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
         /// Builds the collapsed view the same way as a list row except for the left inset. For
         /// example, a paddingLeft of 10 gives 15 px here and 10 px in the open list.
         /// </summary>
         private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
         {
             TextView v = new TextView(_context);
                v.SetTextColor(Color.Rgb(102, 102, 102));
                v.SetText(_collectionViewModel[position].NombreTienda, TextView.BufferType.Normal);
                v.SetPadding(_paddingLeft+5,1,25,1);
                v.SetTypeface(fontExtraLight, fontExtraLight.Style);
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
       /// Disposes each view held in _views, then empties the list so no disposed wrapper stays
       /// referenced.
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
        /// ClearViews runs whether disposing is true or false, and always before BaseAdapter
        /// releases its own Java peer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ClearViews();

            base.Dispose(disposing);
        }

       /// <summary>
       /// Derives from Java.Lang.Object so an instance can be passed to Android APIs that take Java
       /// objects, such as View.SetTag.
       /// </summary>
       public class DrawerItemHolder : Java.Lang.Object
       {
           public TextView ItemName { get; set; }
       }
   }
}
