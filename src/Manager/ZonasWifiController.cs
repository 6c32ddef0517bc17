using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.DAO;
using PrivoTec.Entity;
using Microsoft.WindowsAzure.MobileServices;

namespace PrivoTec.Manager
{
    /// <summary>
    /// Zonas Wi-Fi (con sus sitios) descargadas del servicio a la base local, y la ultima ubicación del mapa de zonas.
    /// </summary>
    public class ZonasWifiController
    {
        private static ZonasWifiController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        public static ZonasWifiController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new ZonasWifiController();
                        }
                    }
                }
                return instance;
            }
        }

        public ZonasWifiController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// Descarga las zonas y las guarda; sin respuesta del servicio quedan las guardadas antes
        /// </summary>
        public async Task<List<ZonaWifiEntity>> descargarZonas()
        {
            List<ZonaWifiEntity> zonas = await ServicioMovil.invocar<List<ZonaWifiEntity>>(client, ConstantsConfigurationList.ZONAS_WIFI, null, HttpMethod.Get, null, GetType().ToString());
            if (zonas != null)
            {
                TablaLocalDAO.reemplazar(zonas);
            }
            return getAllZonasLocal();
        }

        public List<ZonaWifiEntity> getAllZonasLocal()
        {
            return TablaLocalDAO.todas<ZonaWifiEntity>();
        }

        public void guardarUltimaUbicacion(UbicacionZonaWifiEntity ubicacion)
        {
            TablaLocalDAO.reemplazar(new[] { ubicacion });
        }

        public UbicacionZonaWifiEntity getUltimaUbicacion()
        {
            return TablaLocalDAO.todas<UbicacionZonaWifiEntity>().FirstOrDefault();
        }

        /// <summary>
        /// El servicio no da imagen de pin; el mapa usa entonces el pin del paquete
        /// </summary>
        public Bitmap getPinZonasWifi(Context context)
        {
            return null;
        }
    }
}
