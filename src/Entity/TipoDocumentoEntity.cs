/*
 * Id and description pair for a document type, with no serialization or table attributes.
 */
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class TipoDocumentoEntity
    {
        public int Id { get; set; }

        public string Descripcion { get; set; }
    }
}
