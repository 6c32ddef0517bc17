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
    /// Sedes (tiendas) descargadas del servicio a la base local, y la ultima ubicación del mapa de tiendas.
    /// </summary>
    public class TiendaController
    {
        private static TiendaController instance;
        private static readonly object padlock = new object();
        private MobileServiceClient client;

        public static TiendaController Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new TiendaController();
                        }
                    }
                }
                return instance;
            }
        }

        public TiendaController()
        {
            client = new MobileServiceClient(ConstantsConfigurationList.ENDPOINT_MOBILE_SERVICES);
        }

        /// <summary>
        /// Descarga las sedes y las guarda; sin respuesta del servicio quedan las guardadas antes
        /// </summary>
        public async Task<List<TiendaEntity>> descargarSedes()
        {
            List<TiendaEntity> sedes = await ServicioMovil.invocar<List<TiendaEntity>>(client, ConstantsConfigurationList.TIENDAS, null, HttpMethod.Get, null, GetType().ToString());
            if (sedes != null)
            {
                TablaLocalDAO.reemplazar(sedes);
            }
            return getSedesLocalDB();
        }

        public List<TiendaEntity> getSedesLocalDB()
        {
            return TablaLocalDAO.todas<TiendaEntity>();
        }

        public void guardarUltimaUbicacion(UbicacionTiendaEntity ubicacion)
        {
            TablaLocalDAO.reemplazar(new[] { ubicacion });
        }

        public UbicacionTiendaEntity getUltimaUbicacion()
        {
            return TablaLocalDAO.todas<UbicacionTiendaEntity>().FirstOrDefault();
        }

        /// <summary>
        /// El servicio no da imagen de pin; el mapa usa entonces el pin del paquete
        /// </summary>
        public Bitmap getPinTienda(Context context)
        {
            return null;
        }
    }
}
