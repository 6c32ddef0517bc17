/*
 * Lowercase properties bind to JSON keys id, name and email by their own names.
 */
namespace PrivoTec.Entity
{
    internal class FacebookResult
    {
        public string id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
    }
}
