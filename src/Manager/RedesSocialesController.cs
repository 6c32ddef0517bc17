using System.Net.Http;
using System.Threading.Tasks;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Sign-in with a social network: the account check, the SMS code that proves a line and its
    /// validation.
    /// </summary>
    public class RedesSocialesController
    {
        private static RedesSocialesController instance;
        private MobileServiceClient client;

        private static readonly object padlock = new object();

        public static RedesSocialesController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new RedesSocialesController();
                        }
                    }
                }
                return instance;
            }
        }

        public RedesSocialesController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// SocialNetwork08: cuenta enlazada (login); SocialNetwork07: el correo es de un cliente; SocialNetwork04: registrarse
        /// </summary>
        public async Task<LoginEntity> validTokenCorreoRedSocial(DataRedSocialEntity data)
        {
            return await ServicioMovil.invocar<LoginEntity>(client, ConstantsConfigurationList.RED_SOCIAL_VALIDAR, data, HttpMethod.Post, null, GetType().ToString());
        }

        /// <summary>
        /// SocialNetwork00: enlazada y login; 04: linea no existe; 05: sin relación; 06: código incorrecto
        /// </summary>
        public async Task<LoginEntity> validCodigoSMSyLinea(DataRedSocialEntity data)
        {
            return await ServicioMovil.invocar<LoginEntity>(client, ConstantsConfigurationList.RED_SOCIAL_VALIDAR_CODIGO, data, HttpMethod.Post, null, GetType().ToString());
        }

        /// <summary>
        /// SocialNetwork01: enviado; 02: exceso de códigos; 03: la linea cambió
        /// </summary>
        public async Task<MensajesAppEntity> enviarCodigoPorSMSNuevamente(string linea)
        {
            DataRedSocialEntity data = new DataRedSocialEntity() { Linea = linea };
            return await ServicioMovil.invocar<MensajesAppEntity>(client, ConstantsConfigurationList.RED_SOCIAL_CODIGO_SMS, data, HttpMethod.Post, null, GetType().ToString());
        }
    }
}
