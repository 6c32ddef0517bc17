/*
 * Request and response shapes for a token lookup and an SMS code exchange. None of the properties
 * has JsonProperty, so the lowercase names serialize as written. GetSMSRequest identifies the
 * line, person and device plus social tokens, and VerifySMSRequest repeats those fields and adds
 * the received codigo. Both the token and verification responses return a Portal_Message together
 * with a LoginEntity.
 */
using Java.Lang;

namespace PrivoTec.Entity
{
    public class AvailableTokenRequest
    {
        public string deviceId { get; set; }
        public string redSocial { get; set; }
    }

    public class GetSMSRequest
    {
        public string linea { get; set; }
        public string identificacion { get; set; }
        public string deviceId { get; set; }
        public string tokenFacebook { get; set; }
        public string tokenTwitter { get; set; }
        public string tokenGoogle { get; set; }
    }

    public class VerifySMSRequest
    {
        public string linea { get; set; }
        public string identificacion { get; set; }
        public string deviceId { get; set; }
        public string codigo { get; set; }
        public string tokenFacebook { get; set; }
        public string tokenTwitter { get; set; }
        public string tokenGoogle { get; set; }
    }

    public class AvailableTokenResponse
    {
        public Portal_Message respuesta { get; set; }
        public LoginEntity cliente { get; set; }
    }

    public class GetSMSResponse
    {
        public string linea { get; set; }
        public string identificacion { get; set; }
        public string codigo { get; set; }
        public string deviceId { get; set; }
        /// <summary>
        /// fechaMaximaActivacion is kept as a string; nothing here parses it as a date.
        /// </summary>
        public string fechaMaximaActivacion { get; set; }
    }

    /// <summary>
    /// Portal_Message is the status block shared by AvailableTokenResponse and VerifySMSResponse.
    /// </summary>
    public class Portal_Message
    {
        public string Codigo { get; set; }
        public string Message { get; set; }
        public string Type { get; set; }
        public string Id_Parametro { get; set; }
        public string Nombre { get; set; }
    }

    public class VerifySMSResponse
    {
        public Portal_Message respuesta { get; set; }
        public LoginEntity cliente { get; set; }
    }
}
