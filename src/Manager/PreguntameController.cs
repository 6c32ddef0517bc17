/*
 * Gets the survey URL from the mobile service and keeps the latest answer in the local database
 * through PreguntameDAO. When the call yields null, it returns the URL of the stored entity read
 * with getPreguntameEntity(1) instead. Callers share one instance through Instance, and each
 * instance owns its own MobileServiceClient on the configured endpoint.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// URL de la encuesta: la del servicio, guardada localmente para cuando el servicio no responde.
    /// </summary>
    public class PreguntameController
    {
        private static PreguntameController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;
        private PreguntameDAO preguntameDAO = new PreguntameDAO();

        public static PreguntameController Instance
        {
            get
            {
                // Double-checked lock. The outer test skips locking once the instance exists, and
                // the inner test stops two threads that both saw null from each building one. The
                // constructor is public, so other code can still create separate instances.
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new PreguntameController();
                        }
                    }
                }
                return instance;
            }
        }

        public PreguntameController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        public async Task<string> getUrlPreguntame()
        {
            // invocar turns every network, HTTP or parsing failure into null, so any failed call
            // falls through to the stored copy.
            PreguntameEntity preguntame = await ServicioMovil.invocar<PreguntameEntity>(client, ConstantsConfigurationList.URL_PREGUNTAME, null, HttpMethod.Get, null, GetType().ToString());
            if (preguntame != null)
            {
                // Each good answer overwrites the stored one, so the offline fallback returns the
                // last URL the service gave.
                preguntameDAO.savePreguntameEntity(preguntame);
                return preguntame.Url;
            }
            preguntame = preguntameDAO.getPreguntameEntity(1);
            // Null when the service failed and nothing was ever saved.
            return preguntame != null ? preguntame.Url : null;
        }
    }
}
