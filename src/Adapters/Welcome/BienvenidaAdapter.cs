/*
 * Shows five fixed welcome images, one per page, in a ViewPager. Each page is an ImageView
 * centered inside a new vertical LinearLayout, which InstantiateItem adds to the container and
 * returns as the page key; IsViewFromObject matches on that layout and DestroyItem removes it.
 */
using System;

using Android.Support.V4.View;
using Android.Content;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Views;

namespace PrivoTec.Adapters.Welcome
{
    public class BienvenidaAdapter : PagerAdapter
    {
      
        private Context _context;
        /// <summary>
        /// Set to 5 in the constructor; it must not exceed the length of res, because
        /// InstantiateItem indexes res by position.
        /// </summary>
        private int NumberOfPages;
        
        public ViewPager vPager;
        /// <summary>
        /// Drawables in page order: position 0 shows wel_1 and position 4 shows wel_5.
        /// </summary>
        int[] res = { Resource.Drawable.wel_1, Resource.Drawable.wel_2, Resource.Drawable.wel_3, Resource.Drawable.wel_4, Resource.Drawable.wel_5 };
        public BienvenidaAdapter(Context context)
        {
            this._context = context;
            this.NumberOfPages = 5;
        }

        public override int Count
        {
            get
            {
                return NumberOfPages;
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            ImageView imageView = new ImageView(_context);
            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView.SetImageResource(res[position]);

            // One LayoutParams object fills the parent and is shared by the image and its wrapper.
            LinearLayout.LayoutParams ImgContainerParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, 1.0f);
            imageView.LayoutParameters = ImgContainerParameters;

            LinearLayout mainContainer = new LinearLayout(_context);
            mainContainer.Orientation = Orientation.Vertical;
            mainContainer.LayoutParameters = ImgContainerParameters;
            mainContainer.SetGravity(GravityFlags.Center);

            mainContainer.AddView(imageView);
            container.AddView(mainContainer);

            return mainContainer;
        }

         /// <summary>
         /// Takes the page off the container, so one built again is not added beside the old one.
         /// </summary>
         public override void DestroyItem(View container, int position, Java.Lang.Object objectValue)
        {
            ((ViewGroup)container).RemoveView((View)objectValue);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == (LinearLayout)objectValue;
        }

      
    
    }
}
