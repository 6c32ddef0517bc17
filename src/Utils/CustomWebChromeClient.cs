/*
 * Shows a WebView's load progress in its host activity. The window title reads "Loading..." below
 * 100 and returns to the activity's own title at 100.
 */
using Android.Webkit;
using Android.App;
using Android.Widget;

namespace PrivoTec.Utils
{
    public class CustomWebChromeClient : WebChromeClient
    {
        Activity _context;
        public CustomWebChromeClient(Activity context)
        {
            _context = context;
        }

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            base.OnProgressChanged(view, newProgress);
            _context.Window.SetTitle(newProgress < 100 ? "Loading..." : _context.Title);
            // Activity progress runs from 0 to 10000, so the WebView's 0–100 value is scaled up:
            // 45 becomes 4500.
            _context.SetProgress(newProgress * 100);
        }
    }
}
