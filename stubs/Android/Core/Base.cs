// Stand-in for Mono.Android: the base classes every other stand-in file builds on.
// Each class is partial, so the files beside this one add the members the app calls.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        /// <summary>
        /// Empty in this stub, unlike Mono.Android, where Dispose releases the Java peer.
        /// </summary>
        public virtual void Dispose() { }
    }

    public partial interface IRunnable
    {
        void Run();
    }
}

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object { }
    public partial class ContextWrapper : Context { }
    public partial class Intent : Java.Lang.Object { }
    public abstract partial class BroadcastReceiver : Java.Lang.Object { }
}

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object { }
}

namespace Android.App
{
    public partial class Activity : Android.Content.ContextWrapper { }
    public partial class Application : Android.Content.ContextWrapper { }
    public abstract partial class Service : Android.Content.ContextWrapper { }
    public abstract partial class IntentService : Service { }
    public partial class Dialog : Java.Lang.Object { }
}

namespace Android.Views
{
    public partial class View : Java.Lang.Object { }
    public partial class ViewGroup : View { }
}

namespace Android.Support.V4.App
{
    public partial class Fragment : Java.Lang.Object { }
    public partial class DialogFragment : Fragment { }
    public partial class FragmentActivity : Android.App.Activity { }
}

namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : Android.Support.V4.App.FragmentActivity { }
    public partial class ActionBarActivity : AppCompatActivity { }
}

namespace Android.Util
{
    /// <summary>Android's log: written to standard error, as logcat would show it.</summary>
    public static class Log
    {
        public static int Error(string tag, string msg) { Console.Error.WriteLine("E/" + tag + ": " + msg); return 0; }
        public static int Error(string tag, string format, params object[] args) { Console.Error.WriteLine("E/" + tag + ": " + format + " " + string.Join(" ", args)); return 0; }
        /// <summary>
        /// This method and the three after it write nothing and return 0 in this stub. Android's
        /// Log writes to logcat and returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) { return 0; }
        public static int Info(string tag, string msg) { return 0; }
        public static int Verbose(string tag, string msg) { return 0; }
        public static int Warn(string tag, string msg) { return 0; }
    }
}
