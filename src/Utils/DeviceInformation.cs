/*
 * Returns the display density scale factor from the application context's resources, for example
 * 2.0 on an xhdpi screen.
 */
using Android.Content;
using Android.Util;

namespace PrivoTec.Utils
{
    public static class DeviceInformation
    {
        public static float Density(Context context)
        {
            return context.ApplicationContext.ApplicationContext.Resources.DisplayMetrics.Density;
        }
    }
}
