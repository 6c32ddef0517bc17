/*
 * Describes a released version for a platform; with no JsonProperty the names serialize as
 * written, and FechaLiberacion is read as a DateTime.
 */
using System;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class VersionEntity
    {
            public string Id { get; set; }
            public int Id_Version { get; set; }
            public string Version { get; set; }
            public string Plataforma { get; set; }
            public DateTime FechaLiberacion { get; set; }
    }
}
