/*
 * Binds ZonaWifiEntity records to an Android spinner that can list either wifi zones or sites from
 * the same entity type. The SpinnerZonas value given at construction decides which field labels
 * each row: NombreZona for Zonaswifi and NombreSitio for Sitios. Both GetView and GetDropDownView
 * build a new grey extra-light TextView each call and size its text from the screen density. The
 * collapsed view sits five pixels further right than the list rows. GetItemAtPosition returns the
 * typed record, while GetItem returns null.
 */
using PrivoTec.Entity;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Utils;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Content.Res;

namespace PrivoTec.Adapters
{
   public class SpinnerZonaWifiSitioAdapter : BaseAdapter, ISpinnerAdapter
   {
       private readonly Context _context;
       private readonly IList<View> _views = new List<View>();
       private readonly List<ZonaWifiEntity> _collectionViewModel;
       /// <summary>
       /// layoutResourceId holds the caller's resource id; _paddingLeft is the left inset in pixels
       /// applied to every row.
       /// </summary>
       int layoutResourceId, _paddingLeft;
       /// <summary>
       /// Fixed at construction; it selects which name field of each record is shown in both view
       /// methods.
       /// </summary>
       SpinnerZonas _spinner;
       AssetManager assets;

       /// <summary>
       /// Loaded from CustomTypeFace when the adapter is created and applied with its own Style to
       /// every row.
       /// </summary>
       Typeface fontExtraLight = CustomTypeFace.SourceSansProExtraLight;

       /// <summary>
       /// The list is kept by reference, and spinner chooses whether rows show zone names or site
       /// names.
       /// </summary>
       public SpinnerZonaWifiSitioAdapter(Context context, int textViewResourceId, List<ZonaWifiEntity> data, int paddingLeft,SpinnerZonas spinner) :
           base()
       {
           _context = context;
           _collectionViewModel = data;
           layoutResourceId = textViewResourceId;

           assets = context.Assets;
           _paddingLeft = paddingLeft;
           _spinner = spinner;
       }
       /// <summary>
       /// Uses the list's indexer through ElementAt, so a position outside 0..Count-1 throws.
       /// </summary>
       public ZonaWifiEntity GetItemAtPosition(int position)
       {
           return _collectionViewModel.ElementAt(position);
       }
    
       /// <summary>
       /// A null list yields zero rows, so the spinner renders empty instead of failing.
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
       /// Returns the position as the id, which changes whenever rows are inserted or reordered.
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
         /// Creates a new TextView for each open row and labels it according to _spinner.
         /// </summary>
         public override View GetDropDownView(int position, View convertView, ViewGroup parent)
         {
             TextView v = new TextView(_context);
             v.SetTextColor(Color.Rgb(102, 102, 102));
             // Only Zonaswifi and Sitios set any text; with any other SpinnerZonas value the row
             // stays blank but still gets padding, font and size.
             if (_spinner == SpinnerZonas.Zonaswifi)
             {
                 v.SetText(_collectionViewModel[position].NombreZona, TextView.BufferType.Normal);
             }
             else if(_spinner == SpinnerZonas.Sitios)
             {
                 v.SetText(_collectionViewModel[position].NombreSitio, TextView.BufferType.Normal); 
             }
             // The list rows use paddingLeft exactly, while the collapsed view adds 5 px to it.
             v.SetPadding(_paddingLeft,1,25,1);
             v.SetTypeface(fontExtraLight, fontExtraLight.Style);
             // Density at or below 1 gives 20 dip, density above 1 up to 1.5 gives 18 dip, and
             // anything higher gives 16 dip. For example, density 1.3 gives 18 dip.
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
         /// Builds the collapsed view with the same label choice and sizes as the list rows. For
         /// example, a paddingLeft of 20 gives a 25 px inset here against 20 px in the list.
         /// </summary>
         private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
         {
             TextView v = new TextView(_context);
               v.SetTextColor(Color.Rgb(102, 102, 102));
             if (_spinner == SpinnerZonas.Zonaswifi)
             {
                 v.SetText(_collectionViewModel[position].NombreZona, TextView.BufferType.Normal);
             }
             else if(_spinner == SpinnerZonas.Sitios)
             {
                 v.SetText(_collectionViewModel[position].NombreSitio, TextView.BufferType.Normal); 
             }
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
       /// Disposes every view held in _views, then empties the list so repeated calls do nothing.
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
        /// ClearViews runs before the base adapter's Dispose, on both the explicit and finalizer
        /// paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ClearViews();

            base.Dispose(disposing);
        }

       /// <summary>
       /// Subclasses Java.Lang.Object so an instance can be passed to Android APIs that take Java
       /// objects, such as View.SetTag.
       /// </summary>
       public class DrawerItemHolder : Java.Lang.Object
       {
           public TextView ItemName { get; set; }
       }
   }
}
