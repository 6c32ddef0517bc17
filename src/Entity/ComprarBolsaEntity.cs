/*
 * Holds one bolsa purchase as flat string properties, each bound by a Newtonsoft.Json attribute to
 * an explicit JSON key, so that key is used on the wire in place of the C# property name.
 */
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class ComprarBolsaEntity
    {

        [Newtonsoft.Json.JsonPropertyAttribute("Linea")]
        public string Linea { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IdBolsa")]
        public string IdBolsa { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ProdItemId")]
        public string ProdItemId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("PortId")]
        public string PortId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("precioBolsa")]
        public string Preciobolsa { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ValorBolsa")]
        public string ValorBolsa { get; set; }

        /// <summary>
        /// The JSON key is tipoLinea, not IdTipoLinea, so payloads must use that key.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("tipoLinea")]
        public string IdTipoLinea { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Vigencia")]
        public string Vigencia { get; set; }

        /// <summary>
        /// This value is read from and written to the JSON key Cedula.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Cedula")]
        public string Usuario { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("idTipoBolsa")]
        public string IdTipoBolsa { get; set; }

        /// <summary>
        /// Properties in the AgrandaTuCombo group drop the Tu that their keys keep. Renaming a
        /// property leaves the payload unchanged, but editing an attribute changes it.
        /// </summary>
        [JsonPropertyAttribute("idBolsaAgrandaTuCombo")]
        public string IdBolsaAgrandaCombo { get; set; }

        [JsonPropertyAttribute("mensajeAgrandaTuCombo")]
        public string MensajeAgrandaCombo { get; set; }

        [JsonPropertyAttribute("precioBolsaAgrandaTuCombo")]
        public string PrecioBolsaAgrandaTuCombo { get; set; }

        [JsonPropertyAttribute("prodItemIdAgrandaTuCombo")]
        public string ProdItemIdAgrandaCombo { get; set; }

        [JsonPropertyAttribute("portIdAgrandaTuCombo")]
        public string PortIdAgrandacombo { get; set; }

        /// <summary>
        /// The attribute fixes the written capitalization as RefillProfileID.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("RefillProfileID")]
        public string RefillProfileId { get; set; }


    }
}
