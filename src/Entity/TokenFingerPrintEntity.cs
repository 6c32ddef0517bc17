/*
 * Pairs a fingerprint string with an auth token string; neither has serialization or table
 * attributes.
 */
using SQLite;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class TokenFingerPrintEntity
    {
        public string FingerPrint { get; set; }

        public string TokenAuth { get; set; }
    }
}
