/*
 * SQLite row with an auto-increment Id, mirrored to JSON keys id, number and complete, where
 * complete fills Done.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace PrivoTec.Entity
{
    public class HablemosEntity
    {
        [JsonProperty(PropertyName = "id")]
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "number")]
        public String Number { get; set; }

        [JsonProperty(PropertyName = "complete")]
        public Boolean Done { get; set; }

        /// <summary>
        /// Marks the Azure Mobile Services version column.
        /// </summary>
        [Microsoft.WindowsAzure.MobileServices.Version]
        public string Version { get; set; }
    }
}
