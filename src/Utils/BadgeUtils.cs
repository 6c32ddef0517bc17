/*
 * Sets or clears the unread-count badge on the app's launcher icon by sending a maker-specific
 * broadcast, chosen from the device name. setBadge and clearBadge choose the sender with a
 * case-insensitive substring match on that name, and a device matching neither string gets no
 * broadcast. Each sender first resolves this package's launcher activity through
 * getLauncherClassName and returns silently if none is found.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using Android.Util;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.Utils;
using Gcm.Client;
using Newtonsoft.Json;
using Java.Net;
using PrivoTec.Fragments;
using Android.Media;

namespace PrivoTec.Utils
{
    public class BadgeUtils
    {
        /// <summary>
        /// Static holder for the device name. setBadge and clearBadge overwrite it on every call
        /// before testing it.
        /// </summary>
        static string nombre = string.Empty;
        public static void setBadge(Context context, int count)
        {
            nombre = GeneralsFunctions.getDeviceName();
            // The first match wins, so a name containing both strings takes the first branch.
            if (nombre.ToLower().Contains("samsung"))
            {
                setBadgeSamsung(context, count);
            }
            else if (nombre.ToLower().Contains("sony"))
            {
                setBadgeSony(context, count);
            }
        }

        public static void clearBadge(Context context)
        {
            nombre = GeneralsFunctions.getDeviceName();
            if (nombre.ToLower().Contains("samsung"))
            {
                // Clearing for the first maker is simply a count of 0. The second maker has its
                // own clear broadcast.
                setBadgeSamsung(context, 0);
            }
            else if (nombre.ToLower().Contains("sony"))
            {
                clearBadgeSony(context);
            }
        }

        private static void setBadgeSamsung(Context context, int count)
        {
            Android.Util.Log.Debug("bralavex_device", "Es un Samsung");
            String launcherClassName = getLauncherClassName(context);
            if (launcherClassName == null)
            {
                return;
            }
            // Carries the count, the package and the launcher class. A launcher listening for this
            // action updates the badge; if nothing listens, the broadcast has no effect.
            Intent intent = new Intent("android.intent.action.BADGE_COUNT_UPDATE");
            intent.PutExtra("badge_count", count);
            intent.PutExtra("badge_count_package_name", context.PackageName);
            intent.PutExtra("badge_count_class_name", launcherClassName);
            context.SendBroadcast(intent);
        }

        private static void setBadgeSony(Context context, int count)
        {
            Android.Util.Log.Debug("bralavex_device", "Es un Sony");
            String launcherClassName = getLauncherClassName(context);
            if (launcherClassName == null)
            {
                return;
            }
            Intent intent = new Intent();
            intent.SetAction("com.sonyericsson.home.action.UPDATE_BADGE");
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.ACTIVITY_NAME", launcherClassName);
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.SHOW_MESSAGE", true);
            // The count is sent as text, so 5 becomes "5". SHOW_MESSAGE true makes the badge
            // visible.
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.MESSAGE", count.ToString());
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.PACKAGE_NAME", context.PackageName);
            context.SendBroadcast(intent);
        }

        private static void clearBadgeSony(Context context)
        {
            String launcherClassName = getLauncherClassName(context);
            if (launcherClassName == null)
            {
                return;
            }
            Intent intent = new Intent();
            intent.SetAction("com.sonyericsson.home.action.UPDATE_BADGE");
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.ACTIVITY_NAME", launcherClassName);
            // Same broadcast as setBadgeSony, but SHOW_MESSAGE false and message "0" hide the
            // badge.
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.SHOW_MESSAGE", false);
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.MESSAGE", "0");
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.PACKAGE_NAME", context.PackageName);
            context.SendBroadcast(intent);
        }

        /// <summary>
        /// Queries activities that handle MAIN with the LAUNCHER category and returns the first one
        /// whose package equals this app's. Null tells callers to send nothing.
        /// </summary>
        private static string getLauncherClassName(Context context)
        {
            PackageManager pm = context.PackageManager;

            Intent intent = new Intent("android.intent.action.MAIN");
            intent.AddCategory("android.intent.category.LAUNCHER");

            foreach (ResolveInfo reso in pm.QueryIntentActivities(intent, PackageInfoFlags.Activities))
            {
                if (reso.ActivityInfo.ApplicationInfo.PackageName.Equals(context.PackageName))
                {
                    return reso.ActivityInfo.Name;
                }
            }
            return null; // Did not find the class name for the package
        }

    }
}
