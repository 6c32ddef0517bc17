/*
 * Extends the support-library drawer toggle so that each time the drawer opens with a bound list,
 * the menu items already in that list are rebound through a new MenuNavegacionAdapter. Those items
 * are then published to static fields of GeneralsFunctionsForActivities, together with the drawer
 * layout, list and host activity. The constructor keeps the host, layout and resource ids, while
 * the public _drawerList must be set by the caller before an opening reaches the rebinding step,
 * since it is dereferenced there. Closing and sliding only defer to the base toggle.
 */
using Android.Support.V7.App;
using Android.Widget;
using Android.Util;
using Android.App;
using Android.OS;
using Android.Views;
using PrivoTec.Adapters;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;

namespace PrivoTec.Adapters
{
    public class MyActionBarDrawerToggle : ActionBarDrawerToggle
    {

        private ActionBarActivity mHostActivity;
        private int mOpenedResource;
        private int mClosedResource;
        public ListView _drawerList;
        private DrawerLayout _drawerLayout;
        

        public MyActionBarDrawerToggle(ActionBarActivity host, DrawerLayout drawerLayout, int openedResource, int closedResource) 
            : base(host, drawerLayout, openedResource, closedResource)
        {
            mHostActivity = host;
            mOpenedResource = openedResource;
            mClosedResource = closedResource;
            _drawerLayout = drawerLayout;
        }

        public override void OnDrawerOpened(View drawerView) 
        {
            base.OnDrawerOpened(drawerView);
            Log.Debug("nav_drawer", "OnDrawerOpened");
            // The opened drawer view is cast to ListView and its adapter to MenuNavegacionAdapter,
            // so any other drawer content throws InvalidCastException; a list with no adapter
            // skips all rebinding.
            if (null != ((ListView)drawerView).Adapter)
            {
                var menuItems = ((MenuNavegacionAdapter)((ListView)drawerView).Adapter).drawerItemList;
                if (null != menuItems && menuItems.Count > 0)
                {
                    _drawerList.Adapter = new MenuNavegacionAdapter(mHostActivity, Resource.Layout.item_menu_navegacion, menuItems);
                    // The first item's IdTipoLinea becomes the shared line type; the Count > 0
                    // check above guards this index.
                    PrivoTec.Utils.GeneralsFunctionsForActivities.IdTipoLinea = System.Convert.ToInt32(menuItems[0].IdTipoLinea);
                    PrivoTec.Utils.GeneralsFunctionsForActivities._ListItemsMenu = menuItems;
                    PrivoTec.Utils.GeneralsFunctionsForActivities.mDrawerlayout = this._drawerLayout;
                    PrivoTec.Utils.GeneralsFunctionsForActivities.drawerList = this._drawerList;
                    PrivoTec.Utils.GeneralsFunctionsForActivities._Context = mHostActivity;
                    // Detaching before attaching keeps a single subscription however many times
                    // the drawer opens.
                    _drawerList.ItemClick -= PrivoTec.Utils.GeneralsFunctionsForActivities.drawerList_ItemClick;
                    _drawerList.ItemClick += PrivoTec.Utils.GeneralsFunctionsForActivities.drawerList_ItemClick;
                }
                _drawerLayout.SetDrawerListener(this);
            }
            
        }
    
        public override void OnDrawerClosed(View drawerView)
        {
            base.OnDrawerClosed(drawerView);
        }
    
        public override void OnDrawerSlide(View drawerView, float slideOffset) 
        {
            base.OnDrawerSlide(drawerView, slideOffset);
        }

    }

}
