// Stand-in for Mono.Android's Java.* bindings (Java.Lang, Java.Util, Java.Net, Java.IO,
// Java.Security, Java.Interop) and Org.Json: only the members the app calls.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
	public partial class Object
	{
		protected virtual void Dispose(bool disposing) { }
	}

	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
	}
	public class OutOfMemoryError : Throwable { }
	public class RuntimeException : Throwable { public RuntimeException(string m) : base(m) { } }
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public static Locale Default { get { return new Locale(); } }
	}
}

namespace Java.Util.Concurrent
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}

namespace Java.Net
{
	/// <summary>A URL; OpenStream reads it over HTTP (and fails while the device is offline).</summary>
	public class URL : Java.Lang.Object
	{
		readonly string url;
		public URL(string spec) { url = spec; }
		public System.IO.Stream OpenStream()
		{
			if (!Android.App.Host.Connected) throw new Java.IO.IOException("Unable to resolve host");
			return new System.Net.Http.HttpClient().GetStreamAsync(url).GetAwaiter().GetResult();
		}
		public override string ToString() { return url; }
	}
}

namespace Java.IO
{
	public class IOException : Java.Lang.Throwable { public IOException(string m) : base(m) { } }
}

namespace Java.Security
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}

namespace Java.Interop
{
	/// <summary>Marks a method exported to Java (for JavaScript interfaces).</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public class ExportAttribute : Attribute
	{
	}
}

namespace Org.Json
{
	/// <summary>A JSON object: named values, written out as JSON.</summary>
	public class JSONObject : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public JSONObject Put(string name, object value) { values[name] = value; return this; }
		public override string ToString() { return System.Text.Json.JsonSerializer.Serialize(values); }
	}
}
