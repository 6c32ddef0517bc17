// Stand-in for the payment gateway's pages the app opens in a WebView (card credit "web/Credito"
// and PSE "web/Pse"), a billing service: when loaded, the page answers unpaid, a declined result to
// the JavaScript interface "CSharp" the app registered. Only a test's own Host.Js call approves.
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;

namespace Android.Webkit
{
	static class PaginasPago
	{
#pragma warning disable CA2255 // registers itself when the stand-in loads, as the pages are always there
		[ModuleInitializer]
		internal static void Registrar() { Host.PageLoaded += Responder; }
#pragma warning restore CA2255

		static void Responder(WebView vista, string url)
		{
			string pagina = url.Split('?')[0];
			if (pagina.EndsWith("/web/Credito"))
				Llamar("finishOperationCredit", "DECLINED");
			else if (pagina.EndsWith("/web/Pse"))
				Llamar("finishOperationDebit", "6", "5", "RECHAZADA", "", "");
		}

		static void Llamar(string metodo, params object[] valores)
		{
			Java.Lang.Object interfaz;
			if (!Host.JsInterfaces.TryGetValue("CSharp", out interfaz)) return;
			var m = interfaz.GetType().GetMethods().FirstOrDefault(x => x.Name == metodo && x.GetParameters().Length == valores.Length);
			if (m != null) m.Invoke(interfaz, valores);
		}
	}
}
