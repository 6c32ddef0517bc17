using Android.App;
using PrivoTec.Manager;

namespace PrivoTec.Tests
{
    /// <summary>
    /// Base of the tests that drive the screens: the backend replacement and a fresh HOME (from
    /// BackendFixture), then the app started at its launcher through the stand-in host, as the
    /// device starts it.
    /// </summary>
    public abstract class AppFixture : BackendFixture
    {
        protected AppFixture()
        {
            SessionLoginController.Instance.stopSessionTimer();
            Host.Reset();
            Host.Start(typeof(MainActivity).Assembly);
        }

        /// <summary>From the landing screen, logs in through the login screen.</summary>
        protected void Ingresar(string cedula, string clave = "1234")
        {
            Host.Tap("btnIngresarIntro");
            Host.TypeText("textCedulaAuth", cedula);
            Host.TypeText("textContraseñaAuth", clave);
            Host.Tap("buttonIngresarAuth");
        }

        protected static string Pantalla
        {
            get { return Host.Screen(); }
        }

        protected static string Actividad
        {
            get { return Host.Top.GetType().Name; }
        }
    }
}
