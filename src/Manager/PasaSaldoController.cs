/*
 * Sends a balance-transfer request to the mobile backend and returns the backend's message entity.
 * One shared controller holds a MobileServiceClient. pasarSaldo reads the current auth token and
 * fingerprint from TransportSecurityManager and sends them with the JSON body. When a response
 * arrives, it writes the values from the response headers back into TransportSecurityManager, so
 * the next request uses the values from this one. Any exception is logged and surfaces as a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Android.Util;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.RESTSecurity;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Manager
{
    public class PasaSaldoController
    {
        /// <summary>
        /// Created lazily by Instance; stays null until the first access.
        /// </summary>
        private static PasaSaldoController instance;
        private MobileServiceClient client;

        /// <summary>
        /// Guards creation in Instance, so concurrent first accesses build a single controller.
        /// </summary>
        private static readonly object padlock = new object();

        public static PasaSaldoController Instance
        {
            get
            {
                // Checked once outside the lock to avoid locking after creation, and again inside
                // it because another thread may have created the instance while this one waited.
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new PasaSaldoController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Public, so callers can still create extra controllers, each with its own client, besides
        /// the shared one.
        /// </summary>
        public PasaSaldoController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public async Task<MensajesAppEntity> pasarSaldo(PasaSaldoEntity data)
        {

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Sent as InvokeApiAsync request headers, with no query parameters; the backend reads
            // the token and fingerprint from the headers.
            headers.Add("ZUMO-API-VERSION", "2.0.0");
            headers.Add("X-FINGERPRINT", TransportSecurityManager.Instance.xFingerprintEncodeREST);
            headers.Add("TokenAuth", TransportSecurityManager.Instance.tokenAuth);

            HttpContent contentPostDataEncode = new StringContent(JsonConvert.SerializeObject((data)),
                                                        Encoding.UTF8, "application/json");

            try
            {

                HttpResponseMessage result = await client.InvokeApiAsync(ConstantsConfigurationList.URL_PASAR_SALDO,
                                                     contentPostDataEncode,
                                                     HttpMethod.Post, headers, null);
                MensajesAppEntity response = null;
                if (result != null)
                {

                    // If TokenAuth is missing from the response, GetValues throws
                    // InvalidOperationException and nothing is stored. If only X-FINGERPRINT is
                    // missing, the new token is already stored beside the old fingerprint. Either
                    // way the method returns null.
                    TransportSecurityManager.Instance.tokenAuth = result.Headers.GetValues("TokenAuth").FirstOrDefault().ToString();
                    TransportSecurityManager.Instance.xFingerprintEncodeREST = result.Headers.GetValues("X-FINGERPRINT").FirstOrDefault().ToString();

                    // A JSON body of null deserializes to null, which callers get back the same as
                    // a failure.
                    response = (MensajesAppEntity)JsonConvert.DeserializeObject(result.Content.ReadAsStringAsync().Result, typeof(MensajesAppEntity));


                }


                return response;

            }
            catch (MobileServiceInvalidOperationException e)
            {
                // All three handlers log the type name, method name and exception text and return
                // null, so callers cannot tell a transport error from an empty response.
                Log.Error(GetType().ToString(), " Method:" + MethodBase.GetCurrentMethod().Name, e.ToString());
                return null;
            }
            catch (InvalidOperationException e)
            {
                Log.Error(GetType().ToString(), " Method:" + MethodBase.GetCurrentMethod().Name, e.ToString());
                return null;
            }
            catch (Exception e)
            {
                Log.Error(GetType().ToString(), " Method:" + MethodBase.GetCurrentMethod().Name, e.ToString());
                return null;
            }
        }
    }
}
