/*
 * Static settings read across the app: local database and log file names, and the base address of
 * the mobile services, taken from an environment variable. It also holds the API names that the
 * controllers hand to ServicioMovil.invocar, web page addresses built on the base address, user
 * texts, limits, keys and intent extra names. Its mutable static fields hold the current session.
 * The readonly fields are computed once, when the class is first used. A later change to the
 * environment variables therefore changes neither the endpoints nor the page addresses derived
 * from them.
 */
using System;
using Android.Gms.Common.Apis;
using Xamarin.Auth;

namespace PrivoTec.ConstantsConfiguration
{
    /// <summary>
    /// Settings shared by the whole app: local database, service endpoint and API names, web
    /// pages, texts and the state of the signed-in user.
    /// </summary>
    public static class ConstantsConfigurationList
    {
        // Base de datos local
        public const string DATABASE_LOCAL_NAME = "PrivoTecDB";
        public const string txtLogName = "PrivoTecLog.txt";

        // Servicios moviles: PRIVOTEC_ENDPOINT points the app at its services
        public static readonly string ENDPOINT_MOBILE_SERVICES = Environment.GetEnvironmentVariable("PRIVOTEC_ENDPOINT") ?? "http://127.0.0.1:5080/";

        // Servidor de tokens de Google del botón Google: PRIVOTEC_GOOGLE_TOKEN points it elsewhere
        public static readonly string ENDPOINT_GOOGLE_TOKEN = Environment.GetEnvironmentVariable("PRIVOTEC_GOOGLE_TOKEN") ?? "https://www.googleapis.com/oauth2/v4/token";

        // Nombres de los API
        public const string URL_PASAR_SALDO = "PasarSaldo";
        /// <summary>
        /// These strings are the API names passed to ServicioMovil.invocar together with a client
        /// built on ENDPOINT_MOBILE_SERVICES. For example, BolsasController queries BOLSAS with a
        /// linea parameter. Changing a value changes which service API the calls reach.
        /// </summary>
        public const string POST_RECARGRA = "Recargar";
        public const string RESTABLECER_PASSWORD_VALID_USUARIO_EMAIL = "RestablecerPassword";
        public const string LOGIN_USUARIO = "Login";
        public const string TIEMPO_SESION = "TiempoSesion";
        public const string MENSAJE_LOGIN = "MensajeLogin";
        public const string MENU_NAVEGACION = "MenuNavegacion";
        public const string MAXIMO_MENSAJES = "MaximoMensajes";
        public const string REGISTRO_HUB = "RegistroHub";
        public const string RED_SOCIAL_VALIDAR = "RedSocialValidar";
        public const string RED_SOCIAL_CODIGO_SMS = "RedSocialCodigoSMS";
        public const string RED_SOCIAL_VALIDAR_CODIGO = "RedSocialValidarCodigo";
        public const string TOKEN_DISPONIBLE = "TokenDisponible";
        public const string INSEPARABLES = "Inseparables";
        public const string URL_PREGUNTAME = "Preguntame";
        public const string ARMA_TU_PLAN = "ArmaTuPlan";
        public const string COMPRAR_ARMA_TU_PLAN = "ComprarArmaTuPlan";
        public const string MIS_SERVICIOS = "MisServicios";
        public const string PROMOCIONES = "Promociones";
        public const string TIENDAS = "Tiendas";
        public const string ZONAS_WIFI = "ZonasWifi";
        public const string MONTOS_RECARGA = "MontosRecarga";
        public const string METODOS_PAGO = "MetodosPago";
        public const string MI_FACTURA = "MiFactura";
        public const string MI_CONSUMO = "MiConsumo";
        public const string MI_PREPAGO = "MiPrepago";
        public const string DETALLE_CONSUMO = "DetalleConsumo";
        public const string MI_PLAN = "MiPlan";
        public const string BOLSAS_ROAMING = "BolsasRoaming";
        public const string COMPRAR_BOLSA_ROAMING = "ComprarBolsaRoaming";
        public const string PRE_PLANES = "PrePlanes";
        public const string COMPRAR_BOLSA_PRE_PLAN = "ComprarBolsaPrePlan";
        public const string REGISTRO_USUARIO = "RegistroUsuario";
        public const string TERMINOS_CONDICIONES = "TerminosCondiciones";
        public const string OBTENER_SMS = "ObtenerSMS";
        public const string VERIFICAR_SMS = "VerificarSMS";
        public const string BOLSAS = "Bolsas";
        public const string COMPRAR_BOLSA = "ComprarBolsa";
        public const string COMPRAR_BOLSA_POSPAGO = "ComprarBolsaPospago";
        public const string DEPARTAMENTOS = "Departamentos";
        public const string MUNICIPIOS = "Municipios";
        public const string METODO_ENTREGA_TIPO_FACTURA = "MetodoEntregaTipoFactura";
        public const string ACTUALIZAR_MI_CUENTA = "MiCuenta";

        // Paginas web
        public static readonly string UrlRecordarConstrasena = ENDPOINT_MOBILE_SERVICES + "web/RecordarContrasena";
        public static readonly string UrlSelnoria = ENDPOINT_MOBILE_SERVICES + "web/Selnoria";
        public static readonly string URL_CREDITO = ENDPOINT_MOBILE_SERVICES + "web/Credito";
        public static readonly string URL_PSE = ENDPOINT_MOBILE_SERVICES + "web/Pse";

        // Textos
        public const string MensajeSinConexionInternet = "No tienes conexión a internet. Verifica tu conexión e intenta de nuevo.";
        public const string CompraFallida = "Lo sentimos, no fue posible realizar tu compra. Intenta más tarde.";
        public const string CompraExitosaLego32 = "Tu compra fue exitosa. Pronto recibirás un mensaje de confirmación.";

        public const int maxMenssagesToDisplay = 99;
        public const double WidthPagesLego2 = 0.85;

        // Llaves de servicios externos
        public const string KeyInsights = "YOUR_INSIGHTS_KEY";
        public const string ConsumerKeyTwitter = "YOUR_TWITTER_CONSUMER_KEY";
        public const string ConsumerSecretTwitter = "YOUR_TWITTER_CONSUMER_SECRET";

        // Extras de las redes sociales
        public const string intentRedSocial = "intentRedSocial";
        public const string intentRegistroRedSocial = "intentRegistroRedSocial";

        // Sesion actual
        public static string UsuarioActual;
        /// <summary>
        /// Session state lives in plain static fields shared by every screen, with no locking. They
        /// keep their values until reassigned or until the process ends.
        /// </summary>
        public static GoogleApiClient mGoogleApiClient;
        public static OAuth1Authenticator authTwitter;
        public static OAuth2Authenticator authFacebook;
    }
}
