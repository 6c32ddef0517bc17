using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Manager;
using PrivoTec.RESTSecurity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Entity
{
    /// <summary>
    /// Login against the services, the one stored login row and the session values the services
    /// issue.
    /// </summary>
    public class LoginController
    {
        private readonly static object padlock = new object();
        private static LoginController instance = null;
        // Declara un cliente de conexion a los servicios moviles
        private MobileServiceClient client;

        public LoginController()
        {
            this.client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public static LoginController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new LoginController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// El registro de login guardado, o null cuando no hay
        /// </summary>
        public LoginEntityLocalDB getLoginLocalDB()
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<LoginEntityLocalDB>();
                try
                {
                    return sqlite.connectionSQLite.Table<LoginEntityLocalDB>().FirstOrDefault();
                }
                catch (Exception ex)
                {
                    Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Guarda el registro de login; la tabla guarda uno solo
        /// </summary>
        public void saveLoginLocalDB(LoginEntityLocalDB rowLogin)
        {
            using (var sqlite = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME))
            {
                sqlite.connectionSQLite.CreateTable<LoginEntityLocalDB>();
                try
                {
                    sqlite.connectionSQLite.DeleteAll<LoginEntityLocalDB>();
                    if (rowLogin != null)
                        sqlite.connectionSQLite.Insert(rowLogin);
                }
                catch (Exception ex)
                {
                    Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        /// <summary>
        /// Valida cédula y clave ante el servicio; null cuando el servicio falla
        /// </summary>
        public async Task<LoginEntity> validarUsuarioyPasswordToken(LoginEntityLocalDB objLogin)
        {
            LoginEntityToken data = new LoginEntityToken() { Cedula = objLogin.Usuario, Clave = objLogin.Password };
            return await ServicioMovil.invocar<LoginEntity>(this.client, ConstantsConfigurationList.LOGIN_USUARIO, data, HttpMethod.Post, null, this.GetType().ToString());
        }

        /// <summary>
        /// Consulta el tiempo de la sesión (minutos) y lo pasa al temporizador de sesión
        /// </summary>
        public async Task<LoginSessionEntity> getTimeSessionExpired()
        {
            LoginSessionEntity sesion = await ServicioMovil.invocar<LoginSessionEntity>(this.client, ConstantsConfigurationList.TIEMPO_SESION, null, HttpMethod.Get, null, this.GetType().ToString());
            if (sesion != null)
                SessionLoginController.Instance.TiempoSesion = (long)(Convert.ToDouble(sesion.Tiempo, System.Globalization.CultureInfo.InvariantCulture) * 60000);
            return sesion;
        }

        /// <summary>
        /// Aviso que el servicio tiene para el usuario después del login ("No mostrar" cuando no hay; null si falla)
        /// </summary>
        public void GetMessage(ref string mensaje)
        {
            mensaje = ServicioMovil.invocar<string>(this.client, ConstantsConfigurationList.MENSAJE_LOGIN, null, HttpMethod.Get, null, this.GetType().ToString()).Result;
        }

        public string getFingerPrint()
        {
            return TransportSecurityManager.Instance.xFingerprintEncodeREST;
        }

        public string getTokenAuth()
        {
            return TransportSecurityManager.Instance.tokenAuth;
        }
    }
}
