/*
 * Sends a recharge request to the mobile backend and returns the parsed recharge response. One
 * shared RecargaController owns a MobileServiceClient. PostRecharging takes the token and
 * fingerprint for its request headers from LoginController. It stores the values that come back in
 * the response headers into TransportSecurityManager, not into LoginController. Every failure is
 * logged and returned to the caller as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.RESTSecurity;
using Macaw.UIComponents.Controls;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Manager
{
    public class RecargaController
    {
        /// <summary>
        /// Set on first use of Instance; remains null until then.
        /// </summary>
        private static RecargaController instance;
        private MobileServiceClient client;

        /// <summary>
        /// Lock shared by all threads that reach the null check in Instance at the same time.
        /// </summary>
        private static readonly object padlock = new object();

        public static RecargaController Instance
        {
            get
            {
                // The outer check avoids taking the lock on every access. The inner one stops a
                // second controller being built by a thread that was waiting on the lock.
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new RecargaController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Public constructor, so new RecargaController() gives a separate instance with its own
        /// client, not the shared one.
        /// </summary>
        public RecargaController()

        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        //#Recarga

        public async Task<RechargResponseEntity> PostRecharging(RechargEntity data)
        {

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("ZUMO-API-VERSION", "2.0.0");
            // Both values are read once, at the time of the call. A token rotated by a concurrent
            // request after this point is not picked up.
            headers.Add("X-FINGERPRINT", LoginController.Instance.getFingerPrint());
            headers.Add("TokenAuth", LoginController.Instance.getTokenAuth());

            // Empty dictionary: no query parameters, while the session values travel as request
            // headers.
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            HttpContent contentPostDataEncode = new StringContent(JsonConvert.SerializeObject((data)),
                                                        Encoding.UTF8, "application/json");
            try
            {
                // The data is serialized to JSON and posted to the POST_RECARGRA endpoint. A null
                // result skips the header and body handling and yields null.
                HttpResponseMessage result = await client.InvokeApiAsync(ConstantsConfigurationList.POST_RECARGRA,
                                                     contentPostDataEncode,
                                                     HttpMethod.Post, headers, parameters);
                RechargResponseEntity response = null;
                if (result != null)
                {

                    // Order matters. If TokenAuth is absent, GetValues throws before anything is
                    // stored. If only X-FINGERPRINT is absent, the new token is already saved with
                    // the old fingerprint, and the call returns null through the
                    // InvalidOperationException handler.
                    TransportSecurityManager.Instance.tokenAuth = result.Headers.GetValues("TokenAuth").FirstOrDefault().ToString();
                    TransportSecurityManager.Instance.xFingerprintEncodeREST = result.Headers.GetValues("X-FINGERPRINT").FirstOrDefault().ToString();

                    // Properties are matched by name. A JSON null body gives a null response
                    // indistinguishable from a failure.
                    response = (RechargResponseEntity)JsonConvert.DeserializeObject(result.Content.ReadAsStringAsync().Result, typeof(RechargResponseEntity));


                }


                return response;

            }
            catch (MobileServiceInvalidOperationException e)
            {
                // Each handler logs the class name, method name and full exception text, then
                // returns null, so callers must treat null as any kind of failure.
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
