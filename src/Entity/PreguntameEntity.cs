/*
 * Single stored record holding a url plus partition and row keys, with Version marked for the
 * mobile services client.
 */
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class PreguntameEntity
    {
        /// <summary>
        /// ID starts at 1 as the SQLite primary key, so instances left at that default all share
        /// one key.
        /// </summary>
        [SQLite.PrimaryKey]
        public int ID { get; set; } = 1;
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }



        [JsonProperty(PropertyName = "partitionKey")]
        public string PartitionKey { get; set; }
        [JsonProperty(PropertyName = "rowKey")]
        public string RowKey { get; set; }
        [Version]
        public string Version { get; set; }
    }
}
