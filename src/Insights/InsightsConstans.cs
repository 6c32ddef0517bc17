/*
 * Defines three string constants naming timed events in the Android login flow: the service
 * response time, launching the post-login plan view, and rendering it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace PrivoTec.Insights
{
    class InsightsConstans
    {
        public const string TIME_LOGIN = "LoginAndroid - Response Service Time Enlapse";
        public const string TIME_MAKE_LOGIN = "LoginAndroid - Launch View MiPlan - MiPrepago";
        public const string TIME_REDERVIEW_POSTLOGIN = "LoginAndroid - Render View MiPlan - MiPrepago";
    }

}
