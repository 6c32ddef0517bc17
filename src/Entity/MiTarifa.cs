/*
 * Plain carrier for one rate row; with no JsonProperty or SQLite attributes, each property
 * serializes under its own name.
 */
using SQLite;

namespace PrivoTec.Entity
{
    public class MiTarifa
    {
        public string Pais { get; set; }

        public string  Operador { get; set; }

        public string TarifaLlamadas { get; set; }

        public string TarifaSMSEntrantes { get; set; }

        public string TarifaSMSSalientes { get; set; }
    }
}
