/*
 * Owns the single session countdown (a MyCountDownTimer ticking every 1000 ms) for the signed-in
 * user. Contexto and ShowDialog are kept on the controller and copied to the timer whenever one
 * exists or is created, so values set before login still reach the timer started later.
 * startSessionTimer always replaces the current timer. restartSessionTimer acts only while a live,
 * unexpired timer exists, so activity after expiry or after stop never revives the session.
 * showDialogSessionExpired casts Contexto to ActionBarActivity, so the screen set there must be
 * one.
 */
using Android.Content;
using PrivoTec.Fragments;
using PrivoTec.Utils;
using Android.Support.V7.App;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Session timer of the signed-in user: started at login, restarted by the screens, and on expiry
    /// shows DialogSessionTimeOut on the screen in front.
    /// </summary>
    public class SessionLoginController
    {
        private static SessionLoginController instance = null;
        private readonly static object padlock = new object();
        private MyCountDownTimer timer;
        private Context _contexto;
        private bool _showDialog;
        /// <summary>
        /// Default session length in milliseconds: 600000 ms is ten minutes.
        /// </summary>
        private long _tiempoSesion = 600000;

        public static SessionLoginController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new SessionLoginController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>Pantalla sobre la que se muestra el aviso de sesión expirada</summary>
        public Context Contexto
        {
            get { return _contexto; }
            set
            {
                _contexto = value;
                if (timer != null)
                    timer.Contexto = value;
            }
        }

        public bool ShowDialog
        {
            get { return _showDialog; }
            set
            {
                _showDialog = value;
                if (timer != null)
                    timer.ShowDialog = value;
            }
        }

        public bool SessionExpired
        {
            // False when there is no timer, that is, before the first start or after
            // stopSessionTimer, so a stopped session never reads as expired.
            get { return timer != null && timer.SessionExpired; }
        }

        /// <summary>Tiempo de la sesión en milisegundos; si el contador ya corre, vuelve a empezar con él</summary>
        public long TiempoSesion
        {
            get { return _tiempoSesion; }
            set
            {
                _tiempoSesion = value;
                // While the timer is counting, the new length takes effect at once as a full
                // restart; for example, setting 300000 gives five more minutes from now. Otherwise
                // the value waits for the next startSessionTimer.
                if (timer != null && !timer.SessionExpired)
                    restartSessionTimer();
            }
        }

        public void startSessionTimer()
        {
            // Cancels the old countdown first so two timers never count at the same time.
            stopSessionTimer();
            timer = new MyCountDownTimer(_tiempoSesion, 1000);
            timer.Contexto = _contexto;
            timer.ShowDialog = _showDialog;
            timer.Start();
        }

        public void restartSessionTimer()
        {
            if (timer != null && !timer.SessionExpired)
                startSessionTimer();
        }

        public void stopSessionTimer()
        {
            if (timer != null)
                timer.Cancel();
            // Dropping the timer makes SessionExpired false and makes restartSessionTimer a no-op
            // until the next start.
            timer = null;
        }

        public void showDialogSessionExpired()
        {
            // Throws InvalidCastException if Contexto is not an ActionBarActivity and
            // NullReferenceException if it is null. The dialog is added under the tag
            // cerrar_sesion.
            new DialogSessionTimeOut(_contexto, "Tu sesión ha expirado,\n por favor ingresa de nuevo\n con tus datos", "CONTINUAR")
                .Show(((ActionBarActivity)_contexto).FragmentManager, "cerrar_sesion");
        }
    }
}
