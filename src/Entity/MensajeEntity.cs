using SQLite;

namespace PrivoTec.Entity
{
    /// <summary>[20-08-2017] : Entidad mensajes clientes</summary>
    public class MensajeEntity
    {
        /// <summary>[20-08-2017] : Id del mensaje</summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>[20-08-2017] : Mensaje marcado para ser eliminado</summary>
        public bool Selected { get; set; }
        
        /// <summary>[20-08-2017] : Mensaje leído </summary>
        public bool Read { get; set; }

        /// <summary>[20-08-2017] : Corta descripción mensaje </summary>
        public string ShortMessage { get; set; }

        /// <summary>[20-08-2017] : Descripción larga mensaje </summary>
        public string LongMessage { get; set; }

        /// <summary>[20-08-2017] : Título de mensaje </summary>
        public string Title { get; set; }

        /// <summary>[20-08-2017] : Dirección de imagen </summary>
        public string Image { get; set; }

        /// <summary>[20-08-2017] : Vínculo </summary>
        public string Link { get; set; }
		
        /// <summary>[20-08-2017]: Número de la linea</summary>
        public string Linea { get; set; }

        /// <summary>[07-09-2017]: Recepción del mensaje</summary>
        public string Received { get; set; }
    }
}
