using System.Net.Http;
using System.Threading.Tasks;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Sign-in with the token a device already holds for a social network.
    /// </summary>
    public class SMSAuthManager
    {
        private static SMSAuthManager instance;
        private MobileServiceClient client;

        private static readonly object padlock = new object();

        public static SMSAuthManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new SMSAuthManager();
                        }
                    }
                }
                return instance;
            }
        }

        public SMSAuthManager()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// El cliente con su login cuando el dispositivo tiene token para la red social; null si no lo tiene o falla
        /// </summary>
        public async Task<AvailableTokenResponse> IsAvailable(AvailableTokenRequest data)
        {
            AvailableTokenResponse respuesta = await ServicioMovil.invocar<AvailableTokenResponse>(client, ConstantsConfigurationList.TOKEN_DISPONIBLE, data, HttpMethod.Post, null, GetType().ToString());
            return (respuesta != null && respuesta.cliente != null) ? respuesta : null;
        }

        /// <summary>
        /// Pide el código SMS para la linea; la respuesta sin linea es una linea no registrada; null si falla
        /// </summary>
        public Task<GetSMSResponse> GetSMS(GetSMSRequest data)
        {
            return ServicioMovil.invocar<GetSMSResponse>(client, ConstantsConfigurationList.OBTENER_SMS, data, HttpMethod.Post, null, GetType().ToString());
        }

        /// <summary>
        /// Valida el código: enlaza el dispositivo y trae el cliente con su login, o el mensaje del error; null si falla
        /// </summary>
        public Task<VerifySMSResponse> VerifySMS(VerifySMSRequest data)
        {
            return ServicioMovil.invocar<VerifySMSResponse>(client, ConstantsConfigurationList.VERIFICAR_SMS, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
