/*
 * Makes one call to a Mobile Apps custom API, sending the protocol version header and the
 * fingerprint and token currently held by TransportSecurityManager. On a reply, it stores that
 * reply's TokenAuth and X-FINGERPRINT headers back into TransportSecurityManager, so the next call
 * sends the new values. It then deserializes the body into T. Every exception is logged under the
 * caller's tag with the API name and becomes a null result, so callers can't tell a failure from
 * an empty answer. Because each call depends on the values left by the previous one, the order of
 * calls decides which token is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android.Util;
using PrivoTec.RESTSecurity;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Manager
{
    /// <summary>
    /// The service call of PasaSaldoController, shared by the controllers: same headers, the
    /// answer's token and fingerprint replace the stored ones, null on any failure.
    /// </summary>
    internal static class ServicioMovil
    {
        internal static async Task<T> invocar<T>(MobileServiceClient client, string api, object data, HttpMethod metodo, Dictionary<string, string> consulta, string origen) where T : class
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Version header that the Mobile Apps server protocol expects from clients.
            headers.Add("ZUMO-API-VERSION", "2.0.0");
            headers.Add("X-FINGERPRINT", TransportSecurityManager.Instance.xFingerprintEncodeREST);
            headers.Add("TokenAuth", TransportSecurityManager.Instance.tokenAuth);

            // A null data sends no body, as the GET calls do. Anything else goes as UTF-8 JSON.
            HttpContent contentPostDataEncode = (data == null) ? null : new StringContent(JsonConvert.SerializeObject((data)),
                                                        Encoding.UTF8, "application/json");

            try
            {
                // ConfigureAwait(false): GetMessage waits on this call from the UI thread.
                HttpResponseMessage result = await client.InvokeApiAsync(api, contentPostDataEncode, metodo, headers, consulta).ConfigureAwait(false);
                T response = null;
                if (result != null)
                {
                    // GetValues throws InvalidOperationException when a header is missing, so such
                    // a reply ends as null. If only X-FINGERPRINT is missing, the token has
                    // already been replaced when the call fails.
                    TransportSecurityManager.Instance.tokenAuth = result.Headers.GetValues("TokenAuth").FirstOrDefault().ToString();
                    TransportSecurityManager.Instance.xFingerprintEncodeREST = result.Headers.GetValues("X-FINGERPRINT").FirstOrDefault().ToString();

                    // Blocks on the body read, which runs on a pool thread because of
                    // ConfigureAwait(false) above. A body that doesn't fit T throws a Json.NET
                    // exception, which the general catch below handles.
                    response = (T)JsonConvert.DeserializeObject(result.Content.ReadAsStringAsync().Result, typeof(T));
                }

                return response;
            }
            catch (MobileServiceInvalidOperationException e)
            {
                // InvokeApiAsync throws this for replies with a non-success HTTP status.
                Log.Error(origen, " Method:" + api, e.ToString());
                return null;
            }
            catch (InvalidOperationException e)
            {
                Log.Error(origen, " Method:" + api, e.ToString());
                return null;
            }
            catch (Exception e)
            {
                Log.Error(origen, " Method:" + api, e.ToString());
                return null;
            }
        }
    }
}
