/*
 * Opens a URL in an external app that the user picks from a system chooser.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;
using Java.Util;
using Java.Util.Concurrent;
using Android.Views;
using Android.OS;
using PrivoTec.Fragments;

namespace PrivoTec.Utils
{
    internal class NativeBrowser
    {        
        public void openNativeBrowser(Context actionBarActivity , string url)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView).SetData(uri);

            // The chooser, titled "Abrir con", lists the apps that handle ACTION_VIEW for the
            // parsed URI.
            Intent chooser = Intent.CreateChooser(intent, "Abrir con");
            actionBarActivity.StartActivity(chooser);
        }

    }
}
