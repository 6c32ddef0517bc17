using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.RESTSecurity;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    /// <summary>
    /// Holds one shared MobileServiceClient for the password-reset calls; callers reach it through
    /// Instance.
    /// </summary>
    public class RestablecerPasswordController
    {
        private readonly static object padlock = new object();

        /// <summary>
        /// Created lazily by Instance under padlock; the public constructor can still build other
        /// instances.
        /// </summary>
        private static RestablecerPasswordController instance = null;
        // Declara un cliente de conexion a los servicios moviles
        private MobileServiceClient client;

        /// <summary>
        /// Método constructor
        /// </summary>
        public RestablecerPasswordController()
        {
            this.client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// Metodo estático de instancia del Singleton
        /// </summary>
        public static RestablecerPasswordController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        // Checked again inside the lock so two threads that both saw null create
                        // only one instance.
                        if (instance == null)
                        {
                            instance = new RestablecerPasswordController();
                        }
                    }
                }
                return instance;
            }
        }

		/// <summary>
		/// Validar usuario y mail ante el servicio
		/// </summary>
		/// <param name="data"><see cref="RestablecerPassEntity"/> Entidad que contiene la información del usuario y correo</param>
		/// <returns>Mensaje Respuesta</returns>
		public async Task<MensajesAppEntity> validarUsuarioeEmail(RestablecerPassEntity data)
		{
			// This step sends only the fingerprint; the token used by cambiarClave is captured
			// from this call's response.
			Dictionary<string, string> currentHeaders = new Dictionary<string, string>
			{
				{ "ZUMO-API-VERSION", "2.0.0" },
				{ "X-FINGERPRINT", LoginController.Instance.getFingerPrint() }
			};

			// The entity is sent as a UTF-8 JSON body; a null entity serializes to the literal
			// null.
			System.Net.Http.HttpContent content = new System.Net.Http.StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

			try
			{
				// Validation uses PUT and cambiarClave uses POST on the same endpoint constant, so
				// the HTTP verb selects the operation.
				System.Net.Http.HttpResponseMessage result = await this.client.InvokeApiAsync(ConstantsConfigurationList.RESTABLECER_PASSWORD_VALID_USUARIO_EMAIL, content, System.Net.Http.HttpMethod.Put, currentHeaders, null);

				MensajesAppEntity respuesta = null;

				// Reading the TokenAuth and X-FINGERPRINT headers below throws when either is
				// absent; the general catch then turns that into a null result.
				if (result != null)
				{
					// Se captura el token devuelto en el header de la transacción
					TransportSecurityManager.Instance.tokenAuth = result.Headers.GetValues("TokenAuth").FirstOrDefault().ToString();

					// Se captura el xFingerprint
					TransportSecurityManager.Instance.xFingerprintEncodeREST = result.Headers.GetValues("X-FINGERPRINT").FirstOrDefault().ToString(); 

					// Se convierte la respuesta en la entidad
					respuesta = JsonConvert.DeserializeObject<MensajesAppEntity>(result.Content.ReadAsStringAsync().Result);
				}
				else
					respuesta = null;

				// Se devuelven los datos
				return respuesta;
			}
			catch (MobileServiceInvalidOperationException ex)
			{
				// Every failure ends in a null return, so callers cannot tell a back-end rejection
				// from a network or parsing error.
				Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
				return null;
			}
			catch (InvalidOperationException ex)
			{
				Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Cambiar contraseña es usuario
		/// </summary>
		/// <param name="data"><see cref="RestablecerPassEntity"/> Entidad que contiene la información del usuario y contraseña</param>
		/// <returns>Mensaje Respuesta</returns>
		public async Task<MensajesAppEntity> cambiarClave(RestablecerPassEntity data)
		{
			// TokenAuth is expected to come from an earlier validarUsuarioeEmail call, which
			// stores it on TransportSecurityManager.
			Dictionary<string, string> currentHeaders = new Dictionary<string, string>
			{
				{ "ZUMO-API-VERSION", "2.0.0" },
				{ "X-FINGERPRINT", LoginController.Instance.getFingerPrint() },
				{ "TokenAuth", LoginController.Instance.getTokenAuth() }
			};

			System.Net.Http.HttpContent content = new System.Net.Http.StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

			try
			{
				// Uses the same endpoint as validation but with POST.
				System.Net.Http.HttpResponseMessage result = await this.client.InvokeApiAsync(ConstantsConfigurationList.RESTABLECER_PASSWORD_VALID_USUARIO_EMAIL, content, System.Net.Http.HttpMethod.Post, currentHeaders, null);

				MensajesAppEntity respuesta = null;

				if (result != null)
				{
					// Se convierte la respuesta en la entidad
					respuesta = JsonConvert.DeserializeObject<MensajesAppEntity>(result.Content.ReadAsStringAsync().Result);
				}
				else
					respuesta = null;

				// Se devuelven los datos
				return respuesta;
			}
			catch (MobileServiceInvalidOperationException ex)
			{
				// As in validation, every failure is logged and returned as null.
				Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
				return null;
			}
			catch (InvalidOperationException ex)
			{
				Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Log.Error(this.GetType().ToString(), " Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
				return null;
			}
		}
	}
}
